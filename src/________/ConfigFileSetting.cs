/*
 * Exposes a device's stored settings through the ConfigRationInOut object given to the
 * constructor: the configuration file path under "RegFile", numbered byte blocks under keys such
 * as "Parts007", and a one-byte panel ID. Every read and write goes straight to that object, so
 * what it returns for missing keys decides each result.
 */
using System.Text;
using TouchDeviceClass.レジストリの情報.入出力ターゲット;

namespace TouchDeviceClass.レジストリの情報
{
    /// <summary>
    /// コンフィグファイル情報
    /// </summary>
    class ConfigFileSetting
    {
        /// <summary>
        /// Set only by the constructor; every member dereferences it, so a null device makes each
        /// call throw NullReferenceException.
        /// </summary>
        ConfigRationInOut localDevice = null;
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="device"></param>
        public ConfigFileSetting(ConfigRationInOut device)
        {
            this.localDevice = device;
        }


        /// <summary>
        /// ファイルフルパス
        /// </summary>
        public string ConfigFile
        {
            get { return this.localDevice.GetString("RegFile", ""); }
            set { this.localDevice.SetString("RegFile", value); }
        }

        /// <summary>
        /// コンフィグ
        /// </summary>
        /// <param name="No"></param>
        /// <returns></returns>
        public byte[] Parts(int No)
        {
            // D3 pads to three digits: 7 gives "Parts007", 1234 gives "Parts1234".
            string tg_path = "Parts" + string.Format("{0:D3}", No);
            return this.localDevice.GetByte(tg_path, null);
        }

        /// <summary>
        /// コンフィグ
        /// </summary>
        /// <param name="No"></param>
        /// <param name="dat"></param>
        /// <returns></returns>
        public bool Parts(int No,byte[] dat)
        {
            string tg_path = "Parts" + string.Format("{0:D3}", No);
            // Uses the same key format as the reader, so Parts(7, dat) writes what Parts(7) reads.
            return this.localDevice.SetByte(tg_path, dat);
        }

        /// <summary>
        /// パネルID
        /// </summary>
        public string PanelID
        {
            get
            {
                // 0xFF is both the default and the unset marker, so a stored 255 also reads as
                // empty.
                byte panelID = this.localDevice.GetByte("PanelID", 0xFF);

                if (panelID == 0xFF)
                {
                    return string.Empty; 
                }

                // Decimal text, so a stored 12 gives "12".
                return panelID.ToString();
            }
        }

    }
}
