/*
 * Reads and writes touch input options through the shared controller. Most are single bytes or
 * two-byte little-endian values. The two edge-assist settings each pack four signed 16-bit numbers
 * into one eight-byte binary value, low byte first, and convert both ways in their accessors.
 */
using System;
using sw=TouchDeviceClass.レジストリの情報.入出力ターゲット;

namespace TouchDeviceClass.レジストリの情報
{
	class TouchInputSetting
	{
		sw.ConfigRationInOut localDevice;

		//--------------------------------------------------------
		// 初期化情報を与える
		//--------------------------------------------------------
		public TouchInputSetting( sw.ConfigRationInOut device )
		{
			localDevice	= device;
		}


		//--------------------------------------------------------
		// タッチ入力制御機能
		//--------------------------------------------------------
		public byte InputType {
			get{ return localDevice.GetByte("InputType", 0); }
			set{ localDevice.SetByte("InputType", value); }
		}

		//--------------------------------------------------------
		// ビープ音機能
		//--------------------------------------------------------
		public byte EnableBeep {
			get{return localDevice.GetByte("EnableBeep", 0 );}
			set{localDevice.SetByte("EnableBeep", value);}
		}
		public ushort BeepFreq {
			// A missing value reads as 1000; BeepDuration below falls back to 55 instead.
			get{return localDevice.GetUSHORT("BeepFreq", 1000 );}
			set{localDevice.SetUSHORT("BeepFreq", value);}
		}
		public ushort BeepDuration {
			get{return localDevice.GetUSHORT("BeepDuration", 55);}
			set{localDevice.SetUSHORT("BeepDuration", value);}
		}
		public String PlaySoundFile {
			get{ return localDevice.GetString("PlaySoundFile",""); }
			set{ localDevice.SetString("PlaySoundFile", value); }
		}

		//--------------------------------------------------------
		// エッジアシスト
		//--------------------------------------------------------
		public short[] EdgeAssist_Range {
			get{ 
				// Needs at least eight stored bytes; a missing value gives eight zero bytes, so
				// all four numbers read as 0.
				Byte[] dat = localDevice.GetByte( "EdgeAssist_Range", new Byte[8]);
				// Each pair is combined low byte first and cast to short to restore the sign:
				// bytes {0xFE, 0xFF} give 0xFFFE, which the cast turns into -2.
				return	new Int16[4] {
					(short)( ( dat[1]<<8 ) | dat[0] ),
					(short)( ( dat[3]<<8 ) | dat[2] ),
					(short)( ( dat[5]<<8 ) | dat[4] ),
					(short)( ( dat[7]<<8 ) | dat[6] )
				};
			}
			set{
				// Only the first four elements are stored, so the array needs at least four.
				Int16[] dat = value;
				// Splits each number into its low and then its high byte: -2 masks to 0xFE, and
				// (0xFF00 & -2) >> 8 gives 0xFF, the layout the getter expects.
				Byte[] w = new Byte[8] {
					(Byte)( 0xff & dat[0] ),
					(Byte)( (0xff00 & dat[0])>>8 ),
					(Byte)( 0xff & dat[1] ),
					(Byte)( (0xff00 & dat[1])>>8 ),
					(Byte)( 0xff & dat[2] ),
					(Byte)( (0xff00 & dat[2])>>8 ),
					(Byte)( 0xff & dat[3] ),
					(Byte)( (0xff00 & dat[3])>>8 )
				};
				localDevice.SetByte( "EdgeAssist_Range", w );
			}
		}
		public short[] EdgeAssist_MoveAmount{
			get{ 
				// Same layout and conversion as EdgeAssist_Range, under its own value name.
				Byte[] dat = localDevice.GetByte( "EdgeAssist_MoveAmount", new Byte[8]);
				return	new Int16[4] {
					(short)((dat[1]<<8) | dat[0]),
					(short)((dat[3]<<8) | dat[2]),
					(short)((dat[5]<<8) | dat[4]),
					(short)((dat[7]<<8) | dat[6])
				};
			}
			set{
				Int16[] dat = value;
				Byte[] w = new Byte[8] {
					(Byte)( 0xff & dat[0] ),
					(Byte)( (0xff00 & dat[0])>>8 ),
					(Byte)( 0xff & dat[1] ),
					(Byte)( (0xff00 & dat[1])>>8 ),
					(Byte)( 0xff & dat[2] ),
					(Byte)( (0xff00 & dat[2])>>8 ),
					(Byte)( 0xff & dat[3] ),
					(Byte)( (0xff00 & dat[3])>>8 )
				};
				localDevice.SetByte( "EdgeAssist_MoveAmount", w );
			}
		}

		//--------------------------------------------------------
		// タッチ入力制御 タッチ面寸法合わせ機能
		//--------------------------------------------------------
		public ushort RiftofDelay {
			// A two-byte little-endian value; a missing value reads as 0.
			get{ return localDevice.GetUSHORT("RiftofDelay", 0); }
			set{ localDevice.SetUSHORT("RiftofDelay", value); }
		}

        //--------------------------------------------------------
        // ドライバ高機能モード設定
        //--------------------------------------------------------
        public byte DriverMode
        {
            get { return localDevice.GetByte("DriverMode", 0); }
            set { localDevice.SetByte("DriverMode", value); }
        }
	}
}
