/*
 * Reads and writes serial line settings (baud rate, character size, stop bits, parity) through the
 * shared controller; BaudRate is a DWORD, the rest are single bytes.
 */
using sw=TouchDeviceClass.レジストリの情報.入出力ターゲット;

namespace TouchDeviceClass.レジストリの情報
{
    //--------------------------------------------------------
	// ※RS-232C転送速度キーの値の取得と設定
	// （RS-232Cの場合のみ、パス\Device\ControllerTypeが「1」）
	//--------------------------------------------------------
	class Rs232cSetting
	{
		sw.ConfigRationInOut localDevice;

		//--------------------------------------------------------
		// 初期化情報を与える
		//--------------------------------------------------------
		public Rs232cSetting( sw.ConfigRationInOut device )
		{
			localDevice	= device;
		}


		//--------------------------------------------------------
		// パス\Device\BaudRateの取得と設定
		// （RS-232C転送速度：（9600,19200,38400,57600,115200）
		//--------------------------------------------------------
		public int BaudRate {
			// GetINT casts the stored value to int, so it reads back the DWORD that SetINT writes;
			// a missing value gives 57600.
			get{return localDevice.GetINT("BaudRate", 57600);}
			set{localDevice.SetINT("BaudRate", value);}
		}
		public	byte CharSize{	//通信フォーマットデータのデフォルト値は 8bit
		    get{ return localDevice.GetByte("CharSize", 8);}
			set{ localDevice.SetByte("CharSize", value ); }
		}
		public	byte StopBit {	//通信フォーマットストップビットのデフォルト値は 1 bit
		    // A missing value reads as 0.
		    get { return localDevice.GetByte( "StopBit", 0 ); }
			set { localDevice.SetByte( "StopBit", value ); }
		}
		public	byte Parity { //通信フォーマットパリティビットのデフォルト値は なし 
		    // A missing value reads as 0.
		    get { return localDevice.GetByte( "Parity", 0 ); }
			set { localDevice.SetByte( "Parity", value ); }
		}
	}
}
