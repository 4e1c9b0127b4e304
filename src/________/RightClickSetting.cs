/*
 * Reads and writes the press-and-hold right-click settings through the shared controller. It also
 * derives MouseEnable by scanning the numbered Parts values for a marker byte.
 */
using System;
using sw=TouchDeviceClass.レジストリの情報.入出力ターゲット;

namespace TouchDeviceClass.レジストリの情報
{
    //--------------------------------------------------------
	// タッチ右クリックモード
	// 
	//--------------------------------------------------------
	class RightClickSetting
	{
		sw.ConfigRationInOut localDevice;

		//--------------------------------------------------------
		// 初期化情報を与える
		//--------------------------------------------------------
		public RightClickSetting( sw.ConfigRationInOut device )
		{
			localDevice	= device;
		}

		//--------------------------------------------------------
		// パス \RightClickMode\EnableRightButton の取得と設定
		// ※左クリック＆ホールドにより右クリック(Move during Pressは、EnableMousePointerを１に)
		//
		// (1:Release to 左クリック  Position,
		// 2:Release to 右クリック  Starting Position,
		// 3:Move during Press)
		//--------------------------------------------------------
		public byte	EnableRightButton {
			// Stored as a one-byte binary value; a missing value reads as 0.
			get{ return localDevice.GetByte("EnableRightButton", 0 );}
			set{ localDevice.SetByte( "EnableRightButton", value );}
		}

		//--------------------------------------------------------
		// パス \RightClickMode\PressAndHoldTime の取得と設定
		// ※左クリック＆ホールドにより右クリック(ホールドタイム)
		// (1〜999ms デフォルト 約300[ms])
		//--------------------------------------------------------
		public ushort PressAndHoldTime {
			// A two-byte little-endian value; writes are not range-checked, so keeping to the 1 to
			// 999 range is up to the caller.
			get{ return localDevice.GetUSHORT("PressAndHoldTime", 300);}
			set{ localDevice.SetUSHORT("PressAndHoldTime", value );}
		}

		//--------------------------------------------------------
		// パス \RightClickMode\PressAndHoldRange の取得と設定
		// ※左クリック＆ホールドにより右クリック(ホールド範囲)
		// (3〜255mm デフォルト 約5[mm])
		//--------------------------------------------------------
		public ushort PressAndHoldRange	{
			get{return localDevice.GetUSHORT("PressAndHoldRange", 5);}
			set{localDevice.SetUSHORT("PressAndHoldRange", value );}
		}

		//--------------------------------------------------------
		// キーのBlock情報からMouseEnableキーがあるかチェックする
		//--------------------------------------------------------
		public bool MouseEnable {
			set{}
			get
			{
				// Checks Parts001 through Parts999 in order; for example, i = 7 formats as
				// Parts007.
				for( int i=1 ; i<=999 ; i++){
					byte[] dat = localDevice.GetByte( "Parts" + String.Format("{0:D3}",i), new Byte[0]);
					// An empty array means the value or the key is missing, which ends the scan as
					// not found.
					if( dat.Length == 0) return false;	//終了
					// Only the byte at offset 16 is checked; the first entry where it is 0x04 ends
					// the scan with true.
					if( dat[16] == 0x04)				//MauseEnableのキー
						return true;
				}
				return false;
			}
		}
	}
}
