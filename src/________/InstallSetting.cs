//====================================================================
// インストールのオプションキーの値の取得と設定
//====================================================================
using sw=TouchDeviceClass.レジストリの情報.入出力ターゲット;

namespace TouchDeviceClass.レジストリの情報
{
    //--------------------------------------------------------
    //--------------------------------------------------------
	class InstallSetting
	{
		/// <summary>
		/// The controller shared from RegistryInfo; every property call is a direct registry
		/// access.
		/// </summary>
		sw.ConfigRationInOut localDevice;


		//--------------------------------------------------------
		// 初期化情報を与える
		//--------------------------------------------------------
		public InstallSetting( sw.ConfigRationInOut device )
		{
			localDevice	= device;
		}


		//--------------------------------------------------------
		// タッチスクリーンのタイプの取得と設定
		// （レジストリパスの指し示すデバイスの、デバイス種類を返す）
		//--------------------------------------------------------
		public byte DeviceType {
			// A missing value gives 0xff; RegistryInfo.Update treats 0xff in both this and
			// ControllerType as a device entry that is not there.
			get{return localDevice.GetByte("DeviceType", 0xff);}
			set{localDevice.SetByte("DeviceType", value);}
		}


		//--------------------------------------------------------
		// パス\Device\ControllerTypeの取得と設定
		//--------------------------------------------------------
		public byte ControllerType {
			// Stored as a one-byte binary value by SetByte and read back as its first byte.
			get{return localDevice.GetByte("ControllerType", 0xff);}
			set{localDevice.SetByte("ControllerType", value);}
		}


		//--------------------------------------------------------
		// パス\Device\MonitorIDの取得と設定
		//--------------------------------------------------------
		public byte MonitorID {
			// A missing value reads as 0.
			get{return localDevice.GetByte("MonitorID", 0);}
			set{localDevice.SetByte("MonitorID", value);}
		}


		//--------------------------------------------------------
		// パス\Device\State の取得と設定
		// (0:タッチパネルが動作する状態  1:タッチパネルが動作しない状態
		//  2:デバイスが接続されていない状態  )
		//--------------------------------------------------------
		public byte 	State {
			// No range check is made: any byte is written as given, even outside the three listed
			// states.
			get{ return localDevice.GetByte("State", 0 ); }
			set{ localDevice.SetByte("State", value ); }
		}

	}
}
