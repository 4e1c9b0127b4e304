/*
 * Gives one touch device's settings, kept under a per-device key below HKEY_LOCAL_MACHINE, as
 * typed properties. Update builds the key path from a device instance path and creates one
 * RegistryController for it. It then hands that same controller to a group of setting objects.
 * Every property reads or writes through one of those objects, so each get and set goes straight
 * to the registry with no caching. Update also sets CheckPath, which is true only when the key
 * exists and DeviceType and DriverType are not both 0xff. DeviceSetting separately reads one flag
 * from the parent Device key.
 */
using System;
using System.Windows.Forms;
using sw=TouchDeviceClass;

namespace TouchDeviceClass
{
	//==============================================================
	public class RegistryInfo
	{
		/// <summary>
		/// The controller built by Update and shared by every setting object below; reads through
		/// it raise the error events that Update subscribes to.
		/// </summary>
		private sw.レジストリの情報.入出力ターゲット.レジストリ.RegistryController reg;
		private sw.レジストリの情報.InstallSetting InstallConfig;		//インストールのオプション
		private sw.レジストリの情報.SoftwareSetting SoftwareConfig;	//ソフトウェア設定機能
		private sw.レジストリの情報.TouchInputSetting TouchInputConfig;	//タッチ入力制御機能
		private sw.レジストリの情報.ConfigFileSetting ConfigFileConfig;//設定ファイル読込機能
		private sw.レジストリの情報.RightClickSetting RightClickConfig;//タッチ右クリックモード
		private sw.レジストリの情報.Rs232cSetting Rs232cConfig;
		private sw.レジストリの情報.OtherSetting OtherConfig;
		private sw.レジストリの情報.FilterSetting FilterConfig;
		/// <summary>
		/// Full key path below HKEY_LOCAL_MACHINE, set by Update. Delete and Entry build fresh
		/// controllers from it, so assigning RegistryPath redirects them but not the property
		/// accessors, which keep using reg.
		/// </summary>
		private	String	_RegistryPath;
		/// <summary>
		/// Backing field of CheckPath; it is public too, so it can be changed without going through
		/// the property.
		/// </summary>
		public	bool	_CheckPath;

		//---------------------------------------------------
		public RegistryInfo( String DeviceInstancePath )
		{
			// With a null path nothing is built: every field stays null, and each settings
			// property throws NullReferenceException until Update is called with a real path.
			if ( DeviceInstancePath != null )
			{
				Update( DeviceInstancePath );
			}

		}
		//---------------------------------------------------
		public void Update( string DeviceInstancePath )
		{
			// Backslashes in the instance path become '#', so a path such as A\B\C becomes the
			// single subkey name A#B#C under the Device key rather than three nested keys; a null
			// argument throws here.
			_RegistryPath = @"SYSTEM\CurrentControlSet\services\MultiFunctionDriver\Parameters\Device\"
						  + DeviceInstancePath.Replace( '\\', '#');
			reg = new sw.レジストリの情報.入出力ターゲット.レジストリ.RegistryController( _RegistryPath );
			// Subscribed before CheckPath and the DeviceType reads below, so open and read
			// outcomes during Update already reach the handlers.
			reg.EventReadError	+= new sw.レジストリの情報.入出力ターゲット.レジストリ.EventRegistryHandler(this.ReadError);
			reg.EventWriteError	+= new sw.レジストリの情報.入出力ターゲット.レジストリ.EventRegistryHandler(this.WriteError);
			reg.EventOpenError	+= new sw.レジストリの情報.入出力ターゲット.レジストリ.EventRegistryHandler(this.OpenError);
			// Created ahead of the other setting objects because the CheckPath decision below
			// reads DeviceType and DriverType through it.
			InstallConfig	= new sw.レジストリの情報.InstallSetting( reg );
			// True only when the key can be opened for reading.
			CheckPath		= reg.CheckPath();

			// TSC-DD互換機能モードの場合、DeviceType、ControllerType の値は無視するので
			// レジストリパスの最終判定は 0xff の場合にのみ確認する。
			if ( CheckPath && DeviceType == 0xff && DriverType == 0xff )
			{
				// Both getters return 0xff when their values are missing, so an existing key with
				// neither value is treated like a missing path.
				CheckPath		= false;
			}

			// Each remaining setting object gets the same controller, so every property below
			// reads and writes the one key.
			SoftwareConfig	= new sw.レジストリの情報.SoftwareSetting( reg );
			TouchInputConfig= new sw.レジストリの情報.TouchInputSetting( reg );
			ConfigFileConfig= new sw.レジストリの情報.ConfigFileSetting( reg );
			RightClickConfig= new sw.レジストリの情報.RightClickSetting( reg );
			Rs232cConfig	= new sw.レジストリの情報.Rs232cSetting( reg );
			OtherConfig		= new sw.レジストリの情報.OtherSetting( reg );
			FilterConfig 	= new sw.レジストリの情報.FilterSetting( reg );
		}
		//---------------------------------------------------
		public String	RegistryPath { get => _RegistryPath; set => _RegistryPath = value; }
		public bool		CheckPath { get => _CheckPath; set => _CheckPath = value; }

		//---------------------------------------------------
		// インストールキーの値の取得と設定
		//---------------------------------------------------
		public virtual byte DeviceType
		{
			// Reads go straight to the registry; a missing value gives 0xff.
			get {return InstallConfig.DeviceType;}
			set {InstallConfig.DeviceType = value;}
		}

		public virtual byte DriverType
		{
			// Exposed under a different name: this reads and writes the ControllerType value.
			get {return InstallConfig.ControllerType;}
			set {InstallConfig.ControllerType = value;}
		}

		public virtual byte MonitorID
		{
			get {return InstallConfig.MonitorID;}
			set {InstallConfig.MonitorID = value;}
		}

		public virtual byte State
		{
			get {return InstallConfig.State;}
			set {InstallConfig.State = value;}
		}


		public virtual byte[] MonitorMapping
		{
			// Returns the stored bytes, or a fresh eight-byte default when the value is missing.
			get {return OtherConfig.MonitorMapping;}
			set {OtherConfig.MonitorMapping = value;}
		}

		public virtual String MonitorSymbol
		{
			get {return OtherConfig.MonitorSymbol;}
			set {OtherConfig.MonitorSymbol = value;}
		}
		public virtual String	DefaultDevice				// ?20091117_method
		{
			get{return OtherConfig.DefaultDevice;}
			set{OtherConfig.DefaultDevice=value;}
		}
        //--------------------------------------------------------
        // コントローラキーの値の取得と設定
        //--------------------------------------------------------
        public virtual byte[] Correction { 
			// A new 16-byte array comes back when the value is missing; stored arrays keep their
			// own length.
			get{ return OtherConfig.Correction; }
			set{ OtherConfig.Correction = value; }
		}
		public virtual byte[] Ideal{
			get{ return OtherConfig.Ideal;      }
			set{ OtherConfig.Ideal = value;     }
		}
		public byte ControllerState { 
			get { return OtherConfig.ControllerState; }
			set { OtherConfig.ControllerState = value; } 
		}
		public String Firmware 
		{ 
			get { return OtherConfig.Firmware; }
			set { OtherConfig.Firmware = value; } 
		}
		public byte	TscOutputRate
		{
			get { return OtherConfig.TscOutputRate; }
			set { OtherConfig.TscOutputRate = value; } 
		}
		//--------------------------------------------------------
		// ソフトウェア機能キーの値の取得と設定
		//--------------------------------------------------------
		public virtual bool InversionX {
			// Maps to the registry value named InvertedX.
			get{return SoftwareConfig.InversionX;}
			set{SoftwareConfig.InversionX = value;}
		}
		public virtual bool InversionY {
			get{return SoftwareConfig.InversionY;}
			set{SoftwareConfig.InversionY = value;}
		}
		public virtual ushort Rotation {
			get{return SoftwareConfig.Rotation;}
			set{SoftwareConfig.Rotation = value;}
		}
		public virtual bool DisalbeTouch {
			// The property name is kept as it stands; it reads and writes the DisableTouch value.
			get{return SoftwareConfig.DisableTouch;}
			set{SoftwareConfig.DisableTouch = value;}
		}
		public virtual bool SwapXY {
			get{return SoftwareConfig.SwapXY;}
			set{SoftwareConfig.SwapXY = value;}
		}
		public virtual bool DisableZAxis{
			get{return SoftwareConfig.DisableZAxis;}
			set{SoftwareConfig.DisableZAxis = value;}
		}
		public virtual byte Adjustment{
			get{return SoftwareConfig.Adjustment;}
			set{SoftwareConfig.Adjustment = value;}
		}
		public virtual byte EEPROM{
			// SoftwareSetting's EEPROM setter is empty, so assigning here changes nothing and the
			// value is only ever read.
			get{return SoftwareConfig.EEPROM;}
			set{SoftwareConfig.EEPROM = value;}
		}
		public virtual byte UsedEEPROM{
			get{return SoftwareConfig.UsedEEPROM;}
			set{SoftwareConfig.UsedEEPROM = value;}
		}
		public virtual bool AutoRotation{
			get{return SoftwareConfig.AutoRotation;}
			set{SoftwareConfig.AutoRotation = value;}
		}
		public virtual bool AutoMapping{
			get{return SoftwareConfig.AutoMapping;}
			set{SoftwareConfig.AutoMapping = value;}
		}


		//--------------------------------------------------------
		// タッチ入力制御キーの値の取得と設定
		//--------------------------------------------------------
		public virtual byte InputType{
			get{return TouchInputConfig.InputType;}
			set{TouchInputConfig.InputType = value;}
		}
		public virtual ushort RiftofDelay{
			get{return TouchInputConfig.RiftofDelay;}
			set{TouchInputConfig.RiftofDelay = value;}
		}
		public virtual byte DriverMode{
			get{return TouchInputConfig.DriverMode;}
			set{TouchInputConfig.DriverMode = value;}
		}

		//ビープ音機能
		public virtual byte EnableBeep{
			get{return TouchInputConfig.EnableBeep;}
			set{TouchInputConfig.EnableBeep = value;}
		}
		public virtual ushort BeepFreq{
			get{return TouchInputConfig.BeepFreq;}
			set{TouchInputConfig.BeepFreq = value;}
		}
		public virtual ushort BeepDuration{
			get{return TouchInputConfig.BeepDuration;}
			set{TouchInputConfig.BeepDuration = value;}
		}
		public virtual String PlaySoundFile{
			get{return TouchInputConfig.PlaySoundFile;}
			set{TouchInputConfig.PlaySoundFile = value;}
		}

		//エッジアシスト
		public virtual short[] EdgeAssist_Range{
			// Four 16-bit numbers unpacked from one eight-byte binary value; TouchInputSetting
			// does the byte conversion.
			get{return TouchInputConfig.EdgeAssist_Range;}
			set{TouchInputConfig.EdgeAssist_Range = value;}
		}
		public virtual short[] EdgeAssist_MoveAmount{
			get{return TouchInputConfig.EdgeAssist_MoveAmount;}
			set{TouchInputConfig.EdgeAssist_MoveAmount = value;}
		}


		//--------------------------------------------------------
		// 右クリック機能キーの値の取得と設定
		//--------------------------------------------------------
		public virtual byte EnableRightButton{
			get{return RightClickConfig.EnableRightButton;}
			set{RightClickConfig.EnableRightButton = value;}
		}
		public virtual ushort PressAndHoldTime{
			get{return RightClickConfig.PressAndHoldTime;}
			set{RightClickConfig.PressAndHoldTime = value;}
		}
		public virtual ushort PressAndHoldRange{
			get{return RightClickConfig.PressAndHoldRange;}
			set{RightClickConfig.PressAndHoldRange = value;}
		}
		public virtual bool MouseEnable{
			// Computed by scanning the numbered Parts entries rather than read from a single
			// value.
			get{return RightClickConfig.MouseEnable;}
			set{}
		}


		//--------------------------------------------------------
		// 設定ファイルの値の取得と設定
		//--------------------------------------------------------
		public virtual string ConfigFile{
			get{return ConfigFileConfig.ConfigFile;}
			set{ConfigFileConfig.ConfigFile = value;}
		}
		public virtual byte[] Parts(int No)
		{
			return ConfigFileConfig.Parts(No);
		}
		public virtual bool Parts(int No, byte[] dat)
		{
			return ConfigFileConfig.Parts( No, dat );
		}
		/// <summary>
		/// Read-only here: no setter is declared.
		/// </summary>
		public virtual string PanelID{
			get{return ConfigFileConfig.PanelID;}
		}



		//--------------------------------------------------------
		// RS-232C転送速度キーの値の取得と設定
		// （RS-232Cの場合のみ、パス\Device\ControllerTypeが「1」）
		//--------------------------------------------------------
		public virtual int BaudRate {
			// Stored as a DWORD through SetINT, unlike most settings here, which are binary.
			get{return Rs232cConfig.BaudRate;}
			set{Rs232cConfig.BaudRate = value;}
		}
		public virtual byte CharSize{
			get{return Rs232cConfig.CharSize;}
			set{Rs232cConfig.CharSize = value;}
		}
		public virtual byte StopBit {
			get{return Rs232cConfig.StopBit;}
			set{Rs232cConfig.StopBit = value;}
		}
		public virtual byte Parity {
			get{return Rs232cConfig.Parity;}
			set{Rs232cConfig.Parity = value;}
		}

		//当クラスに宣言したメソッド
		//---------------------------------------------------
		public void Delete()
		{
			// A new controller with no event handlers attached, so failures here raise no events;
			// the whole key tree at RegistryPath is removed, and exceptions are caught inside
			// Delete.
			sw.レジストリの情報.入出力ターゲット.レジストリ.RegistryController reg
						= new sw.レジストリの情報.入出力ターゲット.レジストリ.RegistryController( _RegistryPath );
			reg.Delete();
		}

		//---------------------------------------------------
		public bool Entry()
		{
			sw.レジストリの情報.入出力ターゲット.レジストリ.RegistryController reg
						= new sw.レジストリの情報.入出力ターゲット.レジストリ.RegistryController( _RegistryPath );
			// True only when the key exists and can be opened for writing; a missing key and an
			// access error both give false.
			return reg.Entry();
		}

		//---------------------------------------------------
		private void ReadError(object sender, sw.レジストリの情報.入出力ターゲット.レジストリ.EventRegistry e)
		{
		}
		//---------------------------------------------------
		private void WriteError(object sender, sw.レジストリの情報.入出力ターゲット.レジストリ.EventRegistry e)
		{
		}
		//---------------------------------------------------
		private void OpenError(object sender, sw.レジストリの情報.入出力ターゲット.レジストリ.EventRegistry e)
		{
		}
		//---------------------------------------------------
		public bool Integrity()
		{return false;}

		//---------------------------------------------------
		// フィルタ機能（Jitterfilter）
		//---------------------------------------------------
		public virtual bool EnableJitterFilter
		{
			// Stored as a one-byte binary value; a missing value means false.
			get{ return FilterConfig.EnableJitterFilter; }
			set{ FilterConfig.EnableJitterFilter = value; }
		}
		public virtual ushort JitterFilterX
		{
			get{ return FilterConfig.JitterFilterX; }
			set{ FilterConfig.JitterFilterX = value; }
		}
		public virtual ushort JitterFilterY
		{
			get{ return FilterConfig.JitterFilterY; }
			set{ FilterConfig.JitterFilterY = value; }
		}
	}

    /// <summary>
    /// Static because it reads the shared Device key, the parent of every per-device key that
    /// RegistryInfo.Update builds.
    /// </summary>
    public static class DeviceSetting
    {
        //--------------------------------------------------------
        // TSC-DD互換機能の設定取得
        // パス\SYSTEM\CurrentControlSet\services\MultiFunctionDriver\Parameters\Device\TSC-DD Compatibility Function
        //--------------------------------------------------------
        public static bool TscddCompatibility()
        {
            sw.レジストリの情報.入出力ターゲット.レジストリ.RegistryController reg
                = new sw.レジストリの情報.入出力ターゲット.レジストリ.RegistryController( @"SYSTEM\CurrentControlSet\services\MultiFunctionDriver\Parameters\Device" );

            // Uses the value's first byte: nonzero means enabled, and a missing key or value gives
            // false.
            return reg.GetBoolean( "TSC-DD Compatibility Function", false );
        }
    }
}
