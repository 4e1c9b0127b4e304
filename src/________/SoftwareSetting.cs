/*
 * Reads and writes the display-mapping and touch switches (inversion, rotation, axis swap, touch
 * and Z-axis disable, auto rotation and mapping) through the shared controller, plus a few byte
 * settings. Booleans are one-byte binary values, Rotation is a two-byte little-endian value and
 * the rest are single bytes. Each getter goes to the registry on every call, and missing values
 * read as false or 0.
 */
using sw=TouchDeviceClass.レジストリの情報.入出力ターゲット;
namespace TouchDeviceClass.レジストリの情報
{
	class SoftwareSetting
	{
		sw.ConfigRationInOut localDevice;

		//--------------------------------------------------------
		// 初期化情報を与える
		//--------------------------------------------------------
		public SoftwareSetting( sw.ConfigRationInOut device )
		{
			// Keeps the controller only; no registry access happens in the constructor.
			localDevice	= device;
		}

		//--------------------------------------------------------
		// ※パス\SoftwareSetting\InvertedXの取得と設定
		//--------------------------------------------------------
		public bool InversionX {
			// The registry value is named InvertedX.
			get { return localDevice.GetBoolean("InvertedX", false); }
			set { localDevice.SetBoolean("InvertedX", value); }
		}
		//--------------------------------------------------------
		// ※パス\SoftwareSetting\InvertedYの取得と設定
		//--------------------------------------------------------
		public bool InversionY {
			get { return localDevice.GetBoolean("InvertedY", false); }
			set { localDevice.SetBoolean("InvertedY", value); }
		}
		//--------------------------------------------------------
		// ※パス\SoftwareSetting\Rotationの取得と設定
		//--------------------------------------------------------
		public ushort Rotation {
			// Any ushort is accepted; GetUSHORT decodes the two bytes low first, so stored bytes
			// {0x0E, 0x01} give 270.
			get { return localDevice.GetUSHORT("Rotation", 0 ); }
			set { localDevice.SetUSHORT("Rotation", value ); }
		}

		//--------------------------------------------------------
		// パス\SoftwareSetting\DisableTouchの取得と設定
		// (1 :タッチ入力を行わない。0 :タッチ入力を行う)
		//--------------------------------------------------------
		public bool DisableTouch{
			// Written as one byte, 1 for true and 0 for false; on read, any nonzero first byte
			// counts as true.
			get { return localDevice.GetBoolean("DisableTouch", false); }
			set { localDevice.SetBoolean("DisableTouch", value); }
		}
		//--------------------------------------------------------
		// パス\SoftwareSetting\SwapXYの取得と設定
		//--------------------------------------------------------
		public bool SwapXY {
			get { return localDevice.GetBoolean("SwapXY", false); }
			set { localDevice.SetBoolean("SwapXY", value);}
		}
		//--------------------------------------------------------
		// パス\SoftwareSetting\DisableZAxisの取得と設定
		//--------------------------------------------------------
		public bool DisableZAxis {
			get { return localDevice.GetBoolean("DisableZAxis", false); }
			set { localDevice.SetBoolean("DisableZAxis", value); }
		}
		//--------------------------------------------------------
		// パス\SoftwareSetting\Adjustmentの取得と設定
		//--------------------------------------------------------
		public byte Adjustment {
			get { return localDevice.GetByte("Adjustment", 0); }
			set { localDevice.SetByte("Adjustment", value); }
		}
		//--------------------------------------------------------
		// パス\SoftwareSetting\EEPROMの取得と設定
		//--------------------------------------------------------
		public byte EEPROM {
			get { return localDevice.GetByte("EEPROM", 0); }
			// Writes are dropped, so this value can change only outside this class.
			set { } // 読み取り専用
		}
		//--------------------------------------------------------
		// パス\SoftwareSetting\UsedEEPROMの取得と設定
		//--------------------------------------------------------
		public byte UsedEEPROM {
			get { return localDevice.GetByte("UsedEEPROM", 0); }
			// Written as a single byte; a missing value reads as 0.
			set { localDevice.SetByte("UsedEEPROM", value); }
		}
		//--------------------------------------------------------
		// パス\SoftwareSetting\AutoRotationの取得と設定
		//--------------------------------------------------------
		public bool AutoRotation {
			get { return localDevice.GetBoolean("AutoRotation", false); }
			set { localDevice.SetBoolean("AutoRotation", value); }
		}
		//--------------------------------------------------------
		// パス\SoftwareSetting\AutoMappingの取得と設定
		//--------------------------------------------------------
		public bool AutoMapping {
			get { return localDevice.GetBoolean("AutoMapping", false); }
			set { localDevice.SetBoolean("AutoMapping", value); }
		}
	}
}
