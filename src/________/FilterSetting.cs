/*
 * Reads and writes the jitter filter switch and its X and Y amounts through the controller passed
 * in, with no caching.
 */
using sw=TouchDeviceClass.レジストリの情報.入出力ターゲット;

namespace TouchDeviceClass.レジストリの情報
{
	class FilterSetting
	{
		//--------------------------------------------------------
		sw.ConfigRationInOut localDevice;

		//--------------------------------------------------------
		// 初期化情報を与える
		//--------------------------------------------------------
		public FilterSetting( sw.ConfigRationInOut device )
		{
			localDevice	= device;
		}

		//--------------------------------------------------------
		// フィルタ機能（Jitterfilter）
		//--------------------------------------------------------
		public bool EnableJitterFilter
		{
			get{return localDevice.GetBoolean("EnableJitterFilter", false);}
			set{localDevice.SetBoolean("EnableJitterFilter", value);}
		}
		public ushort JitterFilterX
		{
			// Stored as two bytes, low byte first; a missing value returns 300, which GetUSHORT
			// encodes as {0x2C, 0x01} and decodes back.
			get{return localDevice.GetUSHORT("JitterFilterX", 300);}
			set{localDevice.SetUSHORT("JitterFilterX", value);}
		}
		public ushort JitterFilterY
		{
			get{return localDevice.GetUSHORT("JitterFilterY", 300);}
			set{localDevice.SetUSHORT("JitterFilterY", value);}
		}
	}
}
