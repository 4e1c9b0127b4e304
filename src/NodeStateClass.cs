using System;

namespace TouchDeviceClass
{
	/// <summary>
	/// デバイスマネージャーのドライバーの状態を表す
	/// CONFIGRET CM_Get_DevNode_Status で取得する値
	/// https://techcommunity.microsoft.com/t5/windows-blog-archive/driver-errors-and-how-to-solve-them/ba-p/264626
	/// </summary>
	public class NodeStateClass
	{
		// 状態を判定できたときはtrue
		public Boolean sucess { get; set; }
		// true for a device that Windows remembers but whose hardware is not attached
		public Boolean ghost
		{
			get { return NODE_STATE_CR.CR_NO_SUCH_DEVINST == cr || NODE_STATE_CR.CR_NO_SUCH_VALUE == cr; }
		}



		// 戻り値で、CONFIGRET は上位ビットを使用して情報の種類を表す
		public enum NODE_STATE_CR
		{
			CR_SUCCESS			 	= 0x00000000,  // 成功
			CR_DEFAULT				= 0x00000001,	// 指定された値が設定にない場合,ドライバーの作成でdefaultを使用してください　このエラーは内部相違
			CR_OUT_OF_MEMORY		= 0x00000002,	//メモリ不足。先行する作業を中止します。
			CR_INVALID_POINTER		= 0x00000003,	//無効なメモリアドレスが渡された。
			CR_INVALID_FLAG			= 0x00000004,	//無効な値が渡された。値は範囲外。
			CR_INVALID_DEVNODE      = 0x00000005,	//無効なデバイス インスタンス ハンドルが渡された。
			CR_INVALID_DEVINST      = NODE_STATE_CR.CR_INVALID_DEVNODE,	
			CR_INVALID_RES_DES		= 0x00000006,	//無効なリソース記述子リストが渡された。
			CR_INVALID_LOG_CONF     = 0x00000007,	//無効なログ コンフィギュレーション
			CR_INVALID_ARBITRATOR   = 0x00000008,	//無効な調停が渡された。
			CR_INVALID_NODELIST     = 0x00000009,	//無効なデバイス ノードのリストが渡された。
			CR_DEVNODE_HAS_REQS     = 0x0000000A,	//デバイス ノード インスタンスにドライバーがありません
			CR_DEVINST_HAS_REQS     = NODE_STATE_CR.CR_DEVNODE_HAS_REQS,	
			CR_INVALID_RESOURCEID   = 0x0000000B,	//無効なリソース ID が渡された。
			CR_DLVXD_NOT_FOUND      = 0x0000000C,	//ドライバーが見つからない。デバイス ドライバーは正常にインストールされているものの、デバイスが見つからない。	
			CR_NO_SUCH_DEVNODE      = 0x0000000D,	// 存在しているが、使用できない可能性あり。例えばデバイスドライバーがない。
			CR_NO_SUCH_DEVINST      = NODE_STATE_CR.CR_NO_SUCH_DEVNODE,	
			CR_NO_MORE_LOG_CONF     = 0x0000000E,	//LOG_CONF_HANDLE / PLOG_CONF のコール引数により、現在のログ構成と同じエントリで構成される
			CR_NO_MORE_RES_DES      = 0x0000000F,	//LOG_CONF_HANDLE / PLOG_CONF のコール引数により、現在のログ構成と同じエントリで構成される

			CR_ALREADY_SUCH_DEVINST = 0x00000010,	// Registry のエントリが検索条件と一致する

			CR_ALREADY_SUCH_DEVNODE = NODE_STATE_CR.CR_ALREADY_SUCH_DEVINST,	// Registry のエントリが検索条件と一致する

			CR_INVALID_RANGE_LIST   = 0x00000011,	//範囲-リスト制約の仕様が無効
			CR_INVALID_RANGE        = 0x00000012,	//範囲制約の仕様が無効
			CR_FAILURE              = 0x00000013,	//コール要求は報告されない理由で失敗した。デバイスは正常にインストールされているものの、デバイスが見つからないか動作していない。This is an internal error.
			CR_NO_SUCH_LOGICAL_DEV  = 0x00000014,	//デバイスが存在しない。
			CR_CREATE_BLOCKED       = 0x00000015,	//デバイスのインストールリクエストはデバイスドライバーによりブロックされています
			CR_NOT_SYSTEM_VM        = 0x00000016,	//システムVMコール要求は非システムVMからきました。
			CR_REMOVE_VETOED        = 0x00000017,	//デバイスドライバーの削除要求がほかで拒否されました。
			CR_APM_VETOED           = 0x00000018,	//APMのバイオスによりドライバーのロードがキャンセルされました。
			CR_INVALID_LOAD_TYPE    = 0x00000019,	//ドライバーのロード要求がINF(default,smart,disable, mandatory, no load, hardware update,hardware update smart) で指定されていない。
			CR_BUFFER_SMALL         = 0x0000001A,	//使用しているバッファサイズが小さすぎる。
			CR_NO_ARBITRATOR        = 0x0000001B,	//デバイス ノード要求は不完全なリソース調停のためにエラーです
			CR_NO_REGISTRY_HANDLE   = 0x0000001C,	//ドライバーがレジストリのハンドルオープンできない。
			CR_REGISTRY_ERROR       = 0x0000001D,	//ドライバーがレジストリでエラー発生
			CR_INVALID_DEVICE_ID    = 0x0000001E,	//デバイス ID に無効な情報があります。
			CR_INVALID_DATA         = 0x0000001F,	//デバイスの無効な要求
			CR_INVALID_API          = 0x00000020,	//デバイスのAPIリクエストが許可されていない
			CR_DEVLOADER_NOT_READY  = 0x00000021,	//ローダーデバイスが使用できない
			CR_NEED_RESTART         = 0x00000022,	//デバイスインスツールのなん外でエラーが起きた。再起動が必要
			CR_NO_MORE_HW_PROFILES  = 0x00000023,	//Windows 95 でのみ利用可能。
			CR_DEVICE_NOT_THERE     = 0x00000024,	//デバイス ノードで処理できません。
			CR_NO_SUCH_VALUE        = 0x00000025,	//無効なレジストリ エントリ
			CR_WRONG_TYPE           = 0x00000026,	//要求されたエントリからのレジストリデータは間違ったデータ型があった
			CR_INVALID_PRIORITY     = 0x00000027,	//ドライバー作業の無効な優先度が prior_des_handle な要求を渡った
			CR_NOT_DISABLEABLE      = 0x00000028,	//デバイスは正常にインストールされているが、ハードウェアの設定 (たとえばジャンパ) は無効なデバイスを可能性があります。
			CR_FREE_RESOURCES       = 0x00000029,	//Windows 95 でのみ利用可能です。
			CR_QUERY_VETOED         = 0x0000002A,	//Windows 95 でのみ利用可能。
			CR_CANT_SHARE_IRQ       = 0x0000002B,	//ドライバーが要求されたシステム IRQ を共有できなかった。
			CR_NO_DEPENDENT         = 0x0000002C,	//ドライバーが依存する構成がない。
			CR_SAME_RESOURCES       = 0x0000002D,	//要求されたログ構成は、すでに使用中の構成と同じです。
			CR_NO_SUCH_LOGICAL_DEVINST = NODE_STATE_CR.CR_NO_SUCH_LOGICAL_DEV
		};
		// デバイスドライバーの状態   CONFIGRET CM_Get_DevNode_Status
		// PULONG
		// pulStatus
		// DNF_DISABLEABLE 0X00400000
		public enum NODE_STATE_ST
		{
			default0			 	= 0x00000000,	// 正常

			// 引数1 PULONG *pulStatus
			DN_ROOT_ENUMERATED		= (int)NODE_STATE_PB.DN_ROOT_ENUMERATED,
			DN_DRIVER_LOADED       	= (int)NODE_STATE_PB.DN_DRIVER_LOADED, 
			DN_ENUM_LOADED          = (int)NODE_STATE_PB.DN_ENUM_LOADED,
			DNF_DISABLEABLE         = (int)NODE_STATE_PB.DNF_DISABLEABLE,
			CM_PROB_PARTIAL_LOG_CONF = (int)NODE_STATE_PB.CM_PROB_PARTIAL_LOG_CONF,
			DN_REMOVABLE            = (int)NODE_STATE_PB.DN_REMOVABLE,
		}
		// PULONG
		// pulProblem
		public enum NODE_STATE_PB
		{
			default0			 	= 0x00000000,	// 正常

			// 引数2 PULONG *pulProblem
			DN_DEVICE_DISCONNECTED	= 0x00000001,	//デバイスが切断された状態 正常 デバイスが存在しない
			DN_WILL_BE_REMOVED		= 0x00000002,	//ドライバーが取り外された状態 正常 ドライバーが取り外された状態	
			DN_ROOT_ENUMERATED		= 0x00000003,	//デバイスが列挙されている状態。結果はっきりしない。インストールされていないかもしれない
			DN_DRIVER_LOADED       	= 0x00000004,	// 正常  デバイスドライバーがロードされた状態
			DN_ENUM_LOADED          = 0x00000005, 	//これは、PnP デバイスであるか、または、PnPをサポートしているか知れない。
			DNF_DISABLEABLE         = 0x00000006,	//正常	デバイスドライバーが無効になった。
			DN_PRIVATE_PROBLEM       = 0x00000100,	// system
			CM_PROB_PARTIAL_LOG_CONF = 0x00000007,	//不完全なデバイスドライバを意味します。こういうのはうまく動かすことはできません。
			DN_REMOVABLE            = 0x00000008,	//正常  デバイスドライバーが取り外された状態。この状態では動作しません。
			CM_PROB_DISABLED        = 0x00000016,	// the device is disabled
		}

		public NODE_STATE_CR cr { get; set; }
		public NODE_STATE_ST st { get; set; }
		public NODE_STATE_PB pb { get; set; }

	}
}
