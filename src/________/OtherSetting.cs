//====================================================================
// その他の値の取得と設定
//====================================================================
using System;
using sw=TouchDeviceClass.レジストリの情報.入出力ターゲット;

namespace TouchDeviceClass.レジストリの情報
{
    //--------------------------------------------------------
	//--------------------------------------------------------
	class OtherSetting
	{
		//--------------------------------------------------------
		sw.ConfigRationInOut localDevice;

		//--------------------------------------------------------
		// 初期化情報を与える
		//--------------------------------------------------------
		public OtherSetting( sw.ConfigRationInOut device )
		{
			// Only keeps the controller; nothing is read until a property is used.
			localDevice	= device;
		}

		public byte[] MonitorMapping {
			// The default array is built fresh on each call and returned when the value is
			// missing, so a caller may change it without affecting later reads.
			get { return localDevice.GetByte( "MonitorMapping", new Byte[]{ 0,0,0,0,0xff,0xff,0xff,0xff}); }
			set { localDevice.SetByte( "MonitorMapping", value ); }
		}
		public String MonitorSymbol{
			// GetString drops any text after the first NUL; a missing value gives an empty string.
			get { return localDevice.GetString( "MonitorSymbol", "" ); }
			set { localDevice.SetString( "MonitorSymbol", value ); }
		}

		public String		DefaultDevice {
			get{ return localDevice.GetString( "DefaultDevice", "" );}
			set{ localDevice.SetString( "DefaultDevice", value );}
		}


		//--------------------------------------------------------
		// パス\Controller\Idealの取得と設定
		// 【セントロイド計算に使用】
		//--------------------------------------------------------
		public Byte[] Ideal {
			// A fresh 16-byte array is the default when the value is missing; a stored array comes
			// back at whatever length it was written.
			get{return localDevice.GetByte("Ideal", new Byte[16]);}
			set{localDevice.SetByte("Ideal", value);}
		}

		//--------------------------------------------------------
		// パス\Controller\Correctionの取得と設定
		//--------------------------------------------------------
		public Byte[] Correction {
			get{return localDevice.GetByte("Correction", new Byte[16]);}
			set{localDevice.SetByte("Correction", value);}
		}

		public Byte ControllerState {
			// A missing value reads as 0xfe.
			get{return localDevice.GetByte("ControllerState", 0xfe);}
			set{localDevice.SetByte("ControllerState", value);}
		}

		public String Firmware {
			get{ return localDevice.GetString( "Firmware", "" );}
			set{ localDevice.SetString( "Firmware", value );}
		}


		//--------------------------------------------------------
		// TSC出力レートの取得と設定
		//--------------------------------------------------------
		public Byte TscOutputRate {
			// A missing value reads as 69.
			get{return localDevice.GetByte("TscOutputRate", 69);}
			set{localDevice.SetByte("TscOutputRate", value);}
		}
	}
}
