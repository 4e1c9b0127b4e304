/*
 * Wraps one key path below HKEY_LOCAL_MACHINE and offers typed reads and writes of its values.
 * Each accessor opens the key anew through GetValue or SetValue, so no handle is kept between
 * calls. Reads fall back to the caller's default when the key or value is missing, and writes
 * create the key if needed. Most numbers are stored as little-endian byte arrays (a ushort is two
 * bytes, a byte or bool one), while GetINT and SetINT use a DWORD. GetValue and SetValue catch
 * registry exceptions, and GetValue reports its outcomes through the events.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;

namespace TouchDeviceClass.レジストリの情報.入出力ターゲット.レジストリ
{
	public class RegistryController : ConfigRationInOut
	{
		//--------------------------------------------------------
		// レジストリのパスそのもの
		//--------------------------------------------------------
		private String	RegPath;

		//--------------------------------------------------------
		// レジストリを操作した時のイベントを設定
		//--------------------------------------------------------

		public event EventRegistryHandler EventReadError;
		public event EventRegistryHandler EventWriteError;
		public event EventRegistryHandler EventOpenError;
		public event EventRegistryHandler EventReadComplete;
		public event EventRegistryHandler EventWriteComplete;

		//--------------------------------------------------------
		//
		//--------------------------------------------------------
		//
		public	RegistryController( String Path ){
			// Only stores the path; the key is not opened or checked until a method runs.
			RegPath		= Path;
		}

		//--------------------------------------------------------
		//--------------------------------------------------------
		//
		public int GetINT( String Name, int Default ){
			int rt = Default;

			// A missing value returns the default itself; a missing key returns null, which also
			// leaves rt at Default.
			object dat = GetValue( Name, rt );
			// Cast to int, so the stored value has to be a DWORD.
			if(dat!=null) rt = (int)dat;
			return rt;
		}
		public bool SetINT( String Name, int num ){		
			return SetValue( Name, num );
		}

		//--------------------------------------------------------
		//--------------------------------------------------------
		//
		public String GetString( String Name, String Default ){		
			// GetValue yields null only when the key is missing or opening fails; ?? restores
			// Default in that case.
			string str = (string)GetValue( Name, Default ) ?? Default;		
			if( str != null){
				// Everything from the first NUL on is dropped, so "ABC\0xyz" becomes "ABC".
				int slash = str.IndexOf('\0');
				if(slash >= 0)
					str = str.Substring(0,slash);
			}
			return str;
		}
		public bool SetString( String Name, String num ){		
			return SetValue( Name, num );
		}
		//--------------------------------------------------------
		//--------------------------------------------------------
		public String[] GetMultiString( String Name, String Default ){		
			// No fallback here: a missing key gives null.
			return (string[])GetValue( Name, Default );		
		}
		//--------------------------------------------------------
		//--------------------------------------------------------
		//
		public ushort GetUSHORT( String Name, ushort Default){
			ushort def = Default;
			// The default is encoded like stored data, low byte first, so 300 becomes {0x2C, 0x01}
			// and decodes back to 300 when the value is missing.
			Byte[] temp1 = (Byte[])GetValue( Name, new Byte[2] { 
				Convert.ToByte(Default&0xff),
				Convert.ToByte((Default&0xff00)>>8)} );
			if(temp1!=null)
				def = Convert.ToUInt16( (temp1[1]<<8)|temp1[0]);
			return def;
		}
		public bool SetUSHORT( String Name, ushort num){
			Byte a,b;
			// Split low byte first to match GetUSHORT: 300 gives a = 0x2C and b = 0x01.
			a = Convert.ToByte( num & 0xff );
			b = Convert.ToByte( (num & 0xff00)>>8 );
			Byte[] dat = new Byte[]{a,b};
			// A byte array, so the registry stores it as binary data.
			return SetValue( Name, dat );
		}
		//--------------------------------------------------------
		// Int配列 (the registry keeps no short arrays: stored as bytes, low byte first)
		public short[] GetSHORT( String Name, short[] Default){
			short[] def = Default;
			try{
				// The default passed is null, so a missing value also yields null and Default is
				// kept.
				Byte[] temp1 = (Byte[])GetValue( Name, null );
				if(temp1 != null){
					// An odd trailing byte is dropped: five stored bytes give two shorts.
					def = new short[temp1.Length / 2];
					Buffer.BlockCopy( temp1, 0, def, 0, def.Length * 2 );}
			}catch{}
			return def;
		}
		public bool SetSHORT( String Name, short[] dShort){
			Byte[] dat = new Byte[dShort.Length * 2];
			// Copies the raw memory of the shorts, so the byte order follows the machine's; on
			// little-endian machines that is low byte first.
			Buffer.BlockCopy( dShort, 0, dat, 0, dat.Length );
			try{
				if( SetValue( Name, dat ) )
					return true;
				else
					return false;
			}catch{}
			return  SetValue( Name, dat );
		}

        //--------------------------------------------------------
        // バイト配列（要素１の場合はバイトを返す）
        //--------------------------------------------------------
        public byte GetByte(String Name, byte Default)
        {
            byte rt = Default;
            // Default is wrapped as a one-byte array so that a missing value decodes the same way
            // as a stored one.
            byte[] dat = (byte[])GetValue(Name, new byte[] { Default });
            // An empty stored array also falls back to Default.
            if (dat != null && dat.Length != 0)
            {
                rt = dat[0];
            }
            return rt;
        }
        public bool	SetByte( String Name, byte dByte ){
            // Stored as a one-element byte array, which GetByte reads back as its first element.
            byte[] dat = new Byte[]{dByte};
            return SetValue( Name, dat );
        }


        //--------------------------------------------------------
        //--------------------------------------------------------
        public Byte[] GetByte( String Name, Byte[] Default ){
			Byte[] def = Default;
			// A stored array is returned at its own length, which may differ from Default's.
			Byte[] temp1 = (Byte[])GetValue( Name, Default );
			if(temp1 != null)
				def = temp1;
			return def;
			}
		public bool SetByte( String Name, Byte[] dByte ){
			return SetValue( Name, dByte );
		}


        //--------------------------------------------------------
        // ブール値（キーはINT扱い、サイズは４）
        // PCUnit専用
        //--------------------------------------------------------
        public bool GetBoolean( String Name, bool Default ){
			bool def = Default;
			// Reads the value as a byte array and uses its first byte; a missing value decodes
			// Default's own encoding back to Default.
			Byte[] temp1 = (Byte[])GetValue( Name, new Byte[] {Convert.ToByte(Default)});
			if(temp1 != null){
				if(temp1.Length == 0)
					def = Default;
				else
					def = Convert.ToBoolean(temp1[0]);}
			return def;
		}
		public bool SetBoolean( String Name, bool flg ){
			// Writes one byte, 1 or 0, as a binary value.
			Byte[] dat = new Byte[]{ Convert.ToByte(flg )};
			return SetValue( Name, dat);
		}

		//--------------------------------------------------------
		//--------------------------------------------------------
		public Object GetObject( String Name, Object Default ){
			// A missing value already yields Default; this null check covers a missing key or a
			// failed open.
			Object retval = GetValue(Name, Default);
			if(retval == null)
				retval = Default;
			return retval;
		}


		//--------------------------------------------------------
		//--------------------------------------------------------
		// 
		public List<String> Enumeration(){
			List<String> retval = new List<String>();
			RegistryKey regist = null;
			try{
				// For a missing key OpenSubKey returns null, and the call on it throws; the catch
				// then returns the list empty rather than passing an exception on.
				regist = Registry.LocalMachine.OpenSubKey( RegPath );
				retval.AddRange(regist.GetValueNames());
				regist.Close();
			}catch{}
			return retval;
		}

		//--------------------------------------------------------
		// ※レジストリへの書込み
		//--------------------------------------------------------
		public bool SetValue( String name, Object value ){
			try{
				// CreateSubKey opens the key for writing and creates the whole path if absent;
				// using closes it even when SetValue throws.
				using( RegistryKey regist = Registry.LocalMachine.CreateSubKey( RegPath ) )
					regist.SetValue( name, value );
			}catch{
				SetError();
				// Any exception, such as missing access rights, gives false.
				return false;
			}
			return true;
		}

		//--------------------------------------------------------
		// レジストリ値の読み込み（GetValue）
		//--------------------------------------------------------
		private Object GetValue( String name, Object value ){
			Object retval = null;
			try{
				// Opened read-only; writes go through SetValue's own handle.
				RegistryKey regist = Registry.LocalMachine.OpenSubKey( RegPath );
				if( regist != null ){
					// Since most callers pass a non-null default, a missing value usually returns
					// that default and counts as ReadComplete; ReadError fires only when the value
					// is missing and the default is null.
					retval = regist.GetValue( name, value );
					if(retval != null)
						SetReadComplete( name );
					else
						SetReadError( name );
					regist.Close();
				}else{
					// For a missing key, OpenError carries the key path and null is returned, so
					// the typed callers fall back to their own defaults.
					SetOpenError( RegPath );
				}
			}catch{
				SetError();
			}
			return retval;
		}

		//--------------------------------------------------------
		// ※レジストリキーの取消し（DeletRegistration）
		//--------------------------------------------------------
		public void Delete(){
			try{
				// Removes the key and every subkey beneath it; a missing key throws inside, and
				// the exception goes to SetError.
				Registry.LocalMachine.DeleteSubKeyTree( RegPath );
			}catch{
				SetError();
			}
		}

		//--------------------------------------------------------
		// ※レジストリキーのエントリ
		// (EntryRegistryKey)
		//--------------------------------------------------------
		public bool Entry(){
			try{
				// Opened with write access, so a key that exists but cannot be written also gives
				// false.
				RegistryKey regist = Registry.LocalMachine.OpenSubKey( RegPath, true );
				if( regist == null )
					return false;
				regist.Close();
				return true;
			}catch{
				return false;
			}
		}

		//--------------------------------------------------------
		//--------------------------------------------------------
		// 値の削除
		public void Delete( string _entry)
		{
			try{
				RegistryKey regist = Registry.LocalMachine.OpenSubKey( RegPath, true );
				if( regist != null ){
					// Removes one value only; a missing value throws, and the exception goes to
					// SetError.
					regist.DeleteValue( _entry );
					regist.Close();
				}else{
					SetOpenError( RegPath );
				}
			}catch{
				SetError();
			}
		}


		//--------------------------------------------------------
		// パスの確認
		//--------------------------------------------------------
		public bool		CheckPath()
		{
			bool retval = false;
			try{
				// A read-only open, so true means the key exists and is readable, not that it is
				// writable.
				RegistryKey regist = Registry.LocalMachine.OpenSubKey( RegPath );
				if( regist != null ){
					retval = true;
					regist.Close();
				}else{
					SetOpenError( RegPath );
				}
			}catch{
				retval = false;
				SetError();
			}
			return retval;
		}

		//--------------------------------------------------------
		// 書込み完了イベント	：Target_Resistance.csで使用
		// 書込みイベント設定	
		//--------------------------------------------------------
		public void SetWriteComplete(){
			try{
				// Exceptions thrown by handlers are caught and dropped, here and in the other
				// raise methods.
				if( EventWriteComplete != null ){
					// EventRegistry.Empty is never assigned, so handlers receive null arguments.
					EventWriteComplete( this, EventRegistry.Empty );}
			}catch{}
		}

		//--------------------------------------------------------
		//--------------------------------------------------------
		public void SetReadComplete( String name ){
			try{
				if( EventReadComplete != null ){
					// A new argument object per raise carries the value name.
					EventRegistry e = new EventRegistry();
					e.name = name;
					EventReadComplete( this, e );
				}
			}catch{}
		}

		/// <summary>
		/// エラーキャプチャ
		/// </summary>
		//--------------------------------------------------------
		//--------------------------------------------------------
		public void SetError(){
		}

		/// <summary>
		/// イベント設定
		/// </summary>
		//--------------------------------------------------------
		//--------------------------------------------------------
		public void SetReadError( String name ){
			try{
				if( EventReadError != null ){
					EventRegistry eventArgs = new EventRegistry();
					eventArgs.name = name;
					EventReadError( this, eventArgs );	}
			}catch{}
		}
		//--------------------------------------------------------
		//--------------------------------------------------------
		public void SetWriteError( String name ){
			try{
				if( EventWriteError != null ){
					EventRegistry eventArgs = new EventRegistry();
					eventArgs.name = name;
					EventWriteError( this, eventArgs );	}
			}catch{}
		}
		//--------------------------------------------------------
		public void SetOpenError( String path ){
			try{
				if( EventOpenError != null ){
					EventRegistry eventArgs = new EventRegistry();
					// For open errors, name holds the key path rather than a value name.
					eventArgs.name = path;
					EventOpenError( this, eventArgs );	}
			}catch{}
		}
	}
}
