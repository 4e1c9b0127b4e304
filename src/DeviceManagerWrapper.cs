/*
 * Wraps the Windows SetupAPI and configuration-manager calls that turn a setup class name into a
 * list of DeviceClass entries. GetClassGUIDs resolves the name to one or more class GUIDs. Each
 * GUID is opened as a device information set, and the set is walked by index into entries. Each
 * entry carries the instance path, devnode number, registry class and friendly name, and child and
 * parent trees built by recursive CM_Get_* walks. A set is destroyed once its entries are built,
 * so only strings and devnode numbers leave the class. A separate path enumerates device
 * interfaces, and GetDevNodeStatus wraps the devnode status query.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Text;

namespace TouchDeviceClass
{
	/// <summary>
	/// All members are static and keep no state between calls; each method that opens a device
	/// information set also destroys it before returning.
	/// </summary>
	internal static class DeviceManagerWrapper
	{
		private const int ERROR_NO_MORE_ITEMS = 259;
		/// <summary>
		/// GetDeviceId allocates this size plus one byte for the terminating null; the buffer is
		/// read as ANSI, so each character takes one byte.
		/// </summary>
		private const int MAX_DEVICE_ID_LEN = 200;
		private const int DIGCF_DEFAULT = 1;
		/// <summary>
		/// Limits a set to attached devices; the ghost overload leaves it out so that detached
		/// devices are kept too.
		/// </summary>
		private const int DIGCF_PRESENT = 2;
		/// <summary>
		/// Makes the set cover every setup class; GetDeviceAllClassList passes it without
		/// DIGCF_PRESENT.
		/// </summary>
		private const int DIGCF_ALLCLASSES = 4;
		private const int DIGCF_PROFILE = 8;
		/// <summary>
		/// Makes the set enumerate device interfaces of the GUID rather than devices of a class;
		/// only GetInterfaceDeviceList passes it.
		/// </summary>
		private const int DIGCF_DEVICEINTERFACE = 16;
		/// <summary>
		/// Compared with the handle after ToInt32, which turns an all-ones handle into -1 in both
		/// 32- and 64-bit processes.
		/// </summary>
		private const int INVALID_HANDLE_VALUE = -1;

		//SetupDiEnumDeviceInfo to get the SP_DEVINFO_DATA structure
		//needed to call SetupDiGetDeviceInstanceId
		[DllImport("setupapi.dll", CharSet = CharSet.Auto, SetLastError = true)]
		private static extern bool SetupDiGetDeviceInstanceId(
			IntPtr DeviceInfoSet,
			ref SP_DEVINFO_DATA DeviceInfoData,
			StringBuilder DeviceInstanceId,
			int DeviceInstanceIdSize,
			out uint RequiredSize
			);

		//SetupDiClassGuidsFromName to get the GUIDS of all device classes with that name
		[DllImport("setupapi.dll", SetLastError = true)]
		private static extern bool SetupDiClassGuidsFromName(
			String ClassName,
			ref Guid ClassGuidList,
			uint ClassGuidListSize,
			out uint RequiredSize
			);

		//SetupDiGetClassDevsEx to get the DeviceInfoSet for the ClassGUID
		[DllImport("setupapi.dll")]
		internal static extern IntPtr SetupDiGetClassDevsEx(
			IntPtr ClassGuid,
			[MarshalAs(UnmanagedType.LPStr)]
			string enumerator,
			IntPtr hwndParent,
			int Flags,
			IntPtr DeviceInfoSet,
			[MarshalAs(UnmanagedType.LPStr)]
			string MachineName,
			IntPtr Reserved
			);

		//SetupDiGetClassDevs to get a handle to the DeviceInfoSet
		//which contains all devices of a certain class
		[DllImport("setupapi.dll", CharSet = CharSet.Auto)]
		private static extern IntPtr SetupDiGetClassDevs(
			ref Guid ClassGuid,
			IntPtr Enumerator,
			IntPtr hwndParent,
			int Flags
			);

		//SetupDiClassNameFromGuid to retrieve the name of a device class
		[DllImport("setupapi.dll")]
		private static extern int SetupDiClassNameFromGuid(
			ref Guid ClassGuid,
			StringBuilder className,
			int ClassNameSize,
			ref int RequiredSize
			);

		//SetupDiClassDescriptionFromName to retrieve the description of a device class
		[DllImport("setupapi.dll")]
		private static extern int SetupDiGetClassDescription(
			ref Guid ClassGuid,
			StringBuilder classDescription,
			int ClassDescriptionSize,
			ref int RequiredSize
			);

		//SetupDiDestroyDeviceInfoList to delete a DeviceInfoSet
		[DllImport("setupapi.dll")]
		internal static extern int SetupDiDestroyDeviceInfoList(IntPtr DeviceInfoSet);

		//SetupDiGetDeviceRegistryProperty to get a device property
		[DllImport("setupapi.dll", CharSet = CharSet.Auto, SetLastError = true)]
		private static extern bool SetupDiGetDeviceRegistryProperty(
			IntPtr DeviceInfoSet,
			ref SP_DEVINFO_DATA DeviceInfoData,
			uint Property,
			out uint PropertyRegDataType,
			IntPtr PropertyBuffer,
			uint PropertyBufferSize,
			out uint RequiredSize
			);

		//SetupDiGetDeviceInstanceId to get the instanceId for a specific device info
		[DllImport("setupapi.dll", CharSet = CharSet.Auto, SetLastError = true)]
		private static extern bool SetupDiGetDeviceInstanceId(
			IntPtr DeviceInfoSet,
			ref SP_DEVINFO_DATA DeviceInfoData,
			IntPtr PropertyBuffer,
			uint DeviceInstanceIdSize,
			out uint RequiredSize
			);

		//SetupDiGetClassFromGuid to retrieve the devices from a class
		[DllImport("setupapi.dll", CharSet = CharSet.Auto)]
		private static extern IntPtr SetupDiGetClassDevs(
			ref Guid ClassGuid,
			[MarshalAs(UnmanagedType.LPTStr)] string Enumerator,
			IntPtr hwndParent,
			int Flags
			);

		//SetupDiEnumDeviceInfo to get a sibling of a device info
		[DllImport("setupapi.dll")]
		private static extern bool SetupDiEnumDeviceInfo(
			IntPtr DeviceInfoSet,
			int MemberIndex,
			ref SP_DEVINFO_DATA DeviceInterfaceData
			);

		//SetupDiEnumDeviceInterface to get a sibling of a device interface
		[DllImport("setupapi.dll", CharSet = CharSet.Auto, SetLastError = true)]
		private static extern bool SetupDiEnumDeviceInterfaces(
			IntPtr hDevInfo,
			ref SP_DEVINFO_DATA devInfo,
			ref Guid interfaceClassGuid,
			int memberIndex,
			ref SP_DEVICE_INTERFACE_DATA deviceInterfaceData
			);

		//CM_Get_Child to get child devInst of current dev node
		[DllImport("setupapi.dll")]
		private static extern Int32 CM_Get_Child(
			out UInt32 pdnDevInst,
			UInt32 dnDevInst,
			UInt32 ulFlags);

		//CM_Get_Parent to get parent devInst of current dev node
		[DllImport("setupapi.dll")]
		private static extern Int32 CM_Get_Parent(
			out UInt32 pdnDevInst,
			UInt32 dnDevInst,
			UInt32 ulFlags);

		//CM_Get_Sibling to get sibling devInst of current dev node
		[DllImport("setupapi.dll")]
		private static extern Int32 CM_Get_Sibling(
			out UInt32 pdnDevInst,
			UInt32 dnDevInst,
			UInt32 ulFlags);

		//CM_Get_Device_ID to get device id of current dev node
		[DllImport("setupapi.dll")]
		private static extern Int32 CM_Get_Device_ID(
			UInt32 dnDevInst,
			IntPtr Buffer,
			int BufferLen,
			UInt32 ulFlags);

		//SetupDiGetDeviceInterfaceDetail to get device path from device interface
		[DllImport("setupapi.dll", CharSet = CharSet.Auto, SetLastError = true)]
		private static extern bool SetupDiGetDeviceInterfaceDetail(
			IntPtr DeviceInfoSet,
			ref SP_DEVICE_INTERFACE_DATA DeviceInterfaceData,
			IntPtr DeviceInterfaceDetailData,
			int DeviceInterfaceDetailDataSize,
			ref int RequirdSize,
			ref SP_DEVINFO_DATA DeviceInfoData
			);

		//SetupDiEnumDeviceInterfaces to get a device interface
		[DllImport("setupapi.dll", CharSet = CharSet.Auto, SetLastError = true)]
		private static extern bool SetupDiEnumDeviceInterfaces(
			IntPtr DeviceInfoSet,
			IntPtr DeviceInfoData,
			ref Guid InterfaceClassGuid,
			int MemberIndex,
			ref SP_DEVICE_INTERFACE_DATA DeviceInferfaceData
			);

		//CM_Get_DevNode_Status to retrieve the status of the device
		[DllImport("setupapi.dll", SetLastError = true)]
		private static extern int CM_Get_DevNode_Status(
			out UInt32 status,
			out UInt32 probNum,
			uint devInst,
			int flags);

		//device information structure (MSDN)
		private struct SP_DEVINFO_DATA
		{
			/// <summary>
			/// Must hold the structure's native size before each SetupDiEnumDeviceInfo call, or the
			/// call fails.
			/// </summary>
			public int cbSize;
			public Guid ClassGuid;
			/// <summary>
			/// Devnode number passed to the CM_* functions; callers cast it to uint.
			/// </summary>
			public int DevInst;
			public UIntPtr Reserved;
		}

		//device interface structure (MSDN)
		private struct SP_DEVICE_INTERFACE_DATA
		{
			/// <summary>
			/// Set from Marshal.SizeOf before each SetupDiEnumDeviceInterfaces call.
			/// </summary>
			public int cbSize;
			public Guid interfaceClassGuid;
			public int flags;
			private UIntPtr reserved;
		}

		//Device registry enumeration constants
		//(see http://msdn.microsoft.com/library/default.asp?url=/library/
		//	en-us/hardware/hdk/_hw_setupapi_registery_property_values.asp
		//	for complete description)
		private enum SPDRP : int
		{
			/// <summary>
			/// Values are passed as the Property argument of SetupDiGetDeviceRegistryProperty; only
			/// CLASS and FRIENDLYNAME are read in this class.
			/// </summary>
			DEVICEDESC = 0,
			HARDWAREID = 1,
			COMPATIBLEIDS = 2,
			NTDEVICEPATHS = 3,
			SERVICE = 4,
			CONFIGURATION = 5,
			CONFIGURATIONVECTOR = 6,
			CLASS = 7,  // Class Name
			CLASSGUID = 8,
			DRIVER = 9,
			CONFIGFLAGS = 10,
			MFG = 11,
			FRIENDLYNAME = 12,
			LOCATION_INFORMATION = 13,
			PHYSICAL_DEVICE_OBJECT_NAME = 14,
			CAPABILITIES = 15,
			UI_NUMBER = 16,
			UPPERFILTERS = 17,
			LOWERFILTERS = 18,
			MAXIMUM_PROPERTY = 19
		}



		//BUFFER SIZE
		private const int BUFFER_SIZE = 1024;

		#region 変換
		/// <summary>
		/// IntPtrから数値に変換
		/// </summary>
		/// <param name="ptr">IntPtrデータ</param>
		/// <returns>数値</returns>
		private static int ToInt32(IntPtr ptr)
		{
			// Converts a handle to int so it can be compared with INVALID_HANDLE_VALUE; on 64-bit
			// the cast keeps the low 32 bits, so an all-ones handle still gives -1.
			if( IntPtr.Size == 4)
			{
				return ptr.ToInt32();
			}
			return (int)ptr.ToInt64();
		}
		#endregion

		#region デバイス一覧取得
		/// <summary>
		/// デバイスクラスの機器一覧取得
		/// </summary>
		/// <param name="DeviceClass">デバイスクラス名</param>
		/// <returns>デバイスリスト</returns>
		public static List<DeviceClass>GetDeviceClassList(string DeviceClass)
		{
			// Returns every attached device of every class GUID the name resolves to. Each entry
			// has class, friendly name, instance path, devnode, full child tree and full parent
			// chain. A GUID whose set cannot be opened is skipped.
			List<DeviceClass> deviceList = new List<DeviceClass>();

			//WindowsClassをサポートする機器のリストを取り出す
			foreach (Guid guid in GetClassGUIDs(DeviceClass))
			{
				// Copied to a local because a foreach variable cannot be passed by ref.
				Guid classGuid = guid;
				IntPtr hDevInfo = SetupDiGetClassDevs(ref classGuid, IntPtr.Zero, IntPtr.Zero, DIGCF_PRESENT );
				if (ToInt32(hDevInfo) != INVALID_HANDLE_VALUE)
				{
					deviceList.AddRange(GetDeviceclasses(hDevInfo));
					// The entries hold only strings and devnode numbers, so the set can be freed
					// as soon as they are built.
					SetupDiDestroyDeviceInfoList(hDevInfo);
				}
			}
			return deviceList;
		}

		/// <summary>
		/// Same walk as the one-argument overload, but the flag changes both the set and the fields
		/// filled. With it true, detached devices are included and each entry gets only path,
		/// devnode and node status. With it false, entries get class, friendly name and children,
		/// but no parent chain.
		/// </summary>
		public static List<DeviceClass> GetDeviceClassList(string DeviceClass, Boolean addGhostDevice)
		{
			List<DeviceClass> deviceList = new List<DeviceClass>();

			//WindowsClassをサポートする機器のリストを取り出す
			foreach (Guid guid in GetClassGUIDs(DeviceClass))
			{
				Guid classGuid = guid;
				// Without DIGCF_PRESENT the set also holds the class's devices that are not attached
				int digcfFlags = addGhostDevice ? 0 : DIGCF_PRESENT;

				IntPtr hDevInfo = SetupDiGetClassDevs(ref classGuid, IntPtr.Zero, IntPtr.Zero, digcfFlags);
				if (ToInt32(hDevInfo) != INVALID_HANDLE_VALUE)
				{
					deviceList.AddRange(GetDeviceclasses(hDevInfo, addGhostDevice));
					SetupDiDestroyDeviceInfoList(hDevInfo);
				}
			}
			return deviceList;
		}

		/// <summary>
		/// With DIGCF_ALLCLASSES and no DIGCF_PRESENT, SetupAPI ignores the GUID, and the set holds
		/// devices of every setup class, detached ones included.
		/// </summary>
		public static List<DeviceClass> GetDeviceAllClassList(string DeviceClass)
		{
			List<DeviceClass> deviceList = new List<DeviceClass>();

			//WindowsClassをサポートする機器のリストを取り出す
			foreach (Guid guid in GetClassGUIDs(DeviceClass))
			{
				Guid classGuid = guid;
				IntPtr hDevInfo = SetupDiGetClassDevs(ref classGuid, IntPtr.Zero, IntPtr.Zero, DIGCF_ALLCLASSES);
				if (ToInt32(hDevInfo) != INVALID_HANDLE_VALUE)
				{
					// Assigns rather than appends, so the list returned is the one built from the
					// last GUID's set.
					deviceList = GetDeviceclasses(hDevInfo);
					SetupDiDestroyDeviceInfoList(hDevInfo);
				}
			}
			return deviceList;
		}
		/// <summary>
		/// Reads a devnode's instance ID through CM_Get_Device_ID into a 201-byte ANSI buffer.
		/// Child and parent entries use it because they have no SP_DEVINFO_DATA to pass to
		/// SetupDiGetDeviceInstanceId.
		/// </summary>
		private static string GetDeviceId(uint inst)
		{
			IntPtr buffer = Marshal.AllocHGlobal(MAX_DEVICE_ID_LEN + 1);
			CM_Get_Device_ID(inst, buffer, MAX_DEVICE_ID_LEN + 1, 0);
			// The finally block frees the unmanaged buffer after the string is copied out, even if
			// the copy throws.
			try
			{
				return Marshal.PtrToStringAnsi(buffer);
			}
			finally
			{
				Marshal.FreeHGlobal(buffer);
			}
		}

		/// <summary>
		/// ClassGUID取得
		/// </summary>
		/// <param name="className"></param>
		/// <returns></returns>
		private static Guid[] GetClassGUIDs(string className)
		{
			// Starts with room for one GUID. For example, a name with three GUIDs makes the first
			// call fail with size 3, so the array is regrown to 3 and the call repeated. A name
			// with one GUID succeeds at once and returns the one-element array.
			uint size = 0;
			Guid[] guids = new Guid[1];
			//Too small a list fails, but size still tells how many GUIDs the name has
			if (SetupDiClassGuidsFromName(className, ref guids[0], 1, out size) || 1 < size)
			{
				if (1 < size)
				{
					guids = new Guid[size];
					SetupDiClassGuidsFromName(className, ref guids[0], size, out size);
				}
			}
			else
			{
				// Reached only when the first call fails and reports at most one GUID.
				// Win32Exception takes its message from the last error, which SetLastError on the
				// import preserves.
				throw new Win32Exception();
			}
			return guids;
		}

		/// <summary>
		/// DeviceClass定義
		/// </summary>
		/// <param name="hDevInfo"></param>
		/// <returns></returns>
		private static List<DeviceClass> GetDeviceclasses(IntPtr hDevInfo)
		{
			// Walks the set by member index from 0 until SetupDiEnumDeviceInfo returns false,
			// which ends the walk both past the last device and on any other failure.
			List<DeviceClass> devices = new List<DeviceClass>();
			int index = 0;

			while (true)
			{
				SP_DEVINFO_DATA spDevInfo = new SP_DEVINFO_DATA();
				// 28 and 32 are the native sizes of SP_DEVINFO_DATA in 32- and 64-bit processes; a
				// fresh structure is made each pass because the call fills it.
				spDevInfo.cbSize = (IntPtr.Size == 4) ? 28 : 32;
				if (!SetupDiEnumDeviceInfo(hDevInfo, index, ref spDevInfo))
				{
					//エラーなら終了
					break;
				}
				devices.Add(GetDevice(hDevInfo, spDevInfo));
				index++;
			}
			return devices;
		}

		private static List<DeviceClass> GetDeviceclasses(IntPtr hDevInfo, bool addGhostDevice)
		{
			List<DeviceClass> devices = new List<DeviceClass>();
			int index = 0;

			while (true)
			{
				SP_DEVINFO_DATA spDevInfo = new SP_DEVINFO_DATA();
				spDevInfo.cbSize = (IntPtr.Size == 4) ? 28 : 32;

				if (!SetupDiEnumDeviceInfo(hDevInfo, index, ref spDevInfo))
				{
					//エラーなら終了
					break;
				}
				DeviceClass device = new DeviceClass();
				// Ghost entries skip the registry and child lookups and carry the node status
				// instead, which the ghost filter in TouchDeviceListManager reads.
				if (addGhostDevice)
				{
					device.DeviceInstancePath  = GetDeviceInstancePath(hDevInfo, spDevInfo);
					device.DeviceInstance = (uint)spDevInfo.DevInst;
					device.NodeState = GetDevNodeStatus((uint)spDevInfo.DevInst);
				}
				else
				{
					device.DeviceInstancePath = GetDeviceInstancePath(hDevInfo, spDevInfo);
					device.DeviceInstance = (uint)spDevInfo.DevInst;
					device.Class = GetRegistryProperty(hDevInfo, spDevInfo, SPDRP.CLASS);
					device.FriendlyName = GetRegistryProperty(hDevInfo, spDevInfo, SPDRP.FRIENDLYNAME);
					device.ChildDevices = GetChildDevice((uint)spDevInfo.DevInst);
				}
				devices.Add(device);
				index++;
			}

			return devices;
		}

		/// <summary>
		/// DeviceClassにデバイス情報をセット
		/// </summary>
		/// <param name="hDevInfo"></param>
		/// <param name="spDevInfo"></param>
		/// <returns></returns>
		private static DeviceClass GetDevice(IntPtr hDevInfo, SP_DEVINFO_DATA spDevInfo )
		{
			// Builds the full entry: the child tree recursively downward and the parent chain
			// recursively upward to the root. Cost therefore grows with the size of the tree
			// around each device.
			DeviceClass device = new DeviceClass()
			{
				Class =  GetRegistryProperty(hDevInfo, spDevInfo, SPDRP.CLASS),
				FriendlyName = GetRegistryProperty(hDevInfo, spDevInfo, SPDRP.FRIENDLYNAME),
				DeviceInstancePath = GetDeviceInstancePath(hDevInfo, spDevInfo),
				DeviceInstance = (uint)spDevInfo.DevInst,
				ChildDevices = GetChildDevice((uint)spDevInfo.DevInst),
				ParentDevices = GetParentDevice((uint)spDevInfo.DevInst)
			};
			return device;
		}

		/// <summary>
		/// デバイス情報取得(デバイスクラス、デバイス名）
		/// </summary>
		/// <param name="hDevInfo">デバイスハンドル</param>
		/// <param name="spDevInfo">情報構造体</param>
		/// <param name="tag">SPDRPタグ</param>
		/// <returns>レジストリ情報</returns>
		private static String GetRegistryProperty(IntPtr hDevInfo, SP_DEVINFO_DATA spDevInfo, SPDRP tag)
		{
			// Reads the property into a fixed 1024-byte buffer. On any failure, including a
			// property the device lacks or one too large for the buffer, the empty string is
			// returned. The buffer is read up to its first null, so a multi-string value yields
			// only its first string.
			uint regDataType = 0;
			uint nSize = 0;
			IntPtr ptrBuf = Marshal.AllocHGlobal(BUFFER_SIZE);

			//取得
			string result = "";
			if (SetupDiGetDeviceRegistryProperty(hDevInfo, ref spDevInfo, (uint)tag, out regDataType, ptrBuf, BUFFER_SIZE, out nSize))
			{
				result = Marshal.PtrToStringAuto(ptrBuf);
			}
			Marshal.FreeHGlobal(ptrBuf);
			return result;
		}

		/// <summary>
		/// デバイス情報取得(デバイスパス）
		/// </summary>
		/// <param name="hDevInfo">デバイスハンドル</param>
		/// <param name="spDevInfo">情報構造体</param>
		/// <returns>デバイスパス</returns>
		private static string GetDeviceInstancePath(IntPtr hDevInfo, SP_DEVINFO_DATA spDevInfo)
		{
			// Same fixed-buffer pattern as GetRegistryProperty; the empty string is returned when
			// SetupDiGetDeviceInstanceId fails.
			uint nSize = 0;

			IntPtr ptrBuf = Marshal.AllocHGlobal(BUFFER_SIZE);

			//取得
			string result = "";
			if (SetupDiGetDeviceInstanceId(hDevInfo, ref spDevInfo, ptrBuf, BUFFER_SIZE, out nSize))
			{
				result = Marshal.PtrToStringAuto(ptrBuf);
			}
			Marshal.FreeHGlobal(ptrBuf);
			return result;
		}

		/// <summary>
		/// ChildDeviceを探す
		/// </summary>
		/// <param name="DeviceInstance"></param>
		/// <returns></returns>
		public static List<DeviceClass> GetChildDevice(uint DeviceInstance)
		{
			// Collects each child of the devnode: CM_Get_Child gives the first, then
			// CM_Get_Sibling is followed until it fails. SetChildDevice recurses, so the result is
			// the whole subtree below the node. A node with no children yields an empty list. CM_*
			// calls return 0 on success.
			List<DeviceClass> deviceClass = new List<DeviceClass>();
			uint devNode = 0;
			//Child
			var CR = CM_Get_Child(out devNode, DeviceInstance, 0);

			if (CR == 0 )
			{
				deviceClass.Add(SetChildDevice(devNode));

				while(true)
				{
					var CRsibling = CM_Get_Sibling(out devNode, devNode, 0);
					if (CRsibling != 0)
					{
						break;
					}
					deviceClass.Add(SetChildDevice(devNode));
				}
			}
			return deviceClass;
		}

		/// <summary>
		/// Child entries carry only instance ID, devnode and their own children; class, friendly
		/// name and parents stay unset.
		/// </summary>
		private static DeviceClass SetChildDevice(uint handle)
		{
			DeviceClass DeviceClass = new DeviceClass()
			{
				DeviceInstancePath = GetDeviceId(handle),
				DeviceInstance = handle,
				ChildDevices = GetChildDevice(handle)
			};
			return DeviceClass;
		}

		/// <summary>
		/// Returns at most one entry, the direct parent, whose own ParentDevices holds its parent
		/// in turn. ParentDevices[0] is thus the direct parent when present, and the chain stops
		/// where CM_Get_Parent fails at the tree root.
		/// </summary>
		private static List<DeviceClass> GetParentDevice(uint DeviceInstance)
		{
			List<DeviceClass> deviceClass = new List<DeviceClass>();
			uint devNode = 0;

			if (CM_Get_Parent(out devNode, DeviceInstance, 0) == 0)
			{
				deviceClass.Add(SetParentDevice(devNode));
			}
			return deviceClass;
		}
		private static DeviceClass SetParentDevice(uint handle)
		{
			DeviceClass DeviceClass = new DeviceClass()
			{
				DeviceInstancePath = GetDeviceId(handle),
				DeviceInstance = handle,
				ParentDevices = GetParentDevice(handle)
			};
			return DeviceClass;
		}
		#endregion

		#region Interfaceデバイス取得
		/// <summary>
		/// Lists attached devices that expose the given device interface GUID; an invalid set
		/// handle yields an empty list.
		/// </summary>
		public static List<DeviceClass> GetInterfaceDeviceList()
		{
			List<DeviceClass> InterfaceDevice = new List<DeviceClass>();
			Guid guid = new Guid("{4d1e55b2-f16f-11cf-88cb-001111000030}");

			IntPtr hDevInfo = SetupDiGetClassDevs(ref guid, IntPtr.Zero, IntPtr.Zero, (DIGCF_PRESENT | DIGCF_DEVICEINTERFACE));

			if (ToInt32(hDevInfo) == INVALID_HANDLE_VALUE)
			{
				return InterfaceDevice;
			}

			InterfaceDevice = GetDeviceInterface(hDevInfo, guid);
			SetupDiDestroyDeviceInfoList(hDevInfo);
			return InterfaceDevice;
		}

		private static List<DeviceClass> GetDeviceInterface(IntPtr hDevInfo, Guid guid)
		{
			List<DeviceClass> devices = new List<DeviceClass>();
			int index = 0;

			while (true)
			{
				SP_DEVICE_INTERFACE_DATA deviceInterfaceData = new SP_DEVICE_INTERFACE_DATA();
				// Marshal.SizeOf gives the size of the interop layout, so no per-bitness constant
				// is needed here, unlike in GetDeviceclasses.
				deviceInterfaceData.cbSize = Marshal.SizeOf(deviceInterfaceData);
				if (SetupDiEnumDeviceInterfaces(hDevInfo, IntPtr.Zero, ref guid, index, ref deviceInterfaceData) == false)
				{
					break;
				}
				int size = 0;
				IntPtr ptrBuf2;
				SP_DEVINFO_DATA devinfo = new SP_DEVINFO_DATA();
				devinfo.cbSize = Marshal.SizeOf(devinfo);
				// This first call passes no buffer, only to learn the required detail size in
				// size; it also fills devinfo with the device that owns the interface.
				SetupDiGetDeviceInterfaceDetail(hDevInfo, ref deviceInterfaceData, IntPtr.Zero, 0, ref size, ref devinfo);
				ptrBuf2 = Marshal.AllocHGlobal(size);
				// The detail structure's cbSize must be its fixed header size, not the buffer
				// size: 4 plus one character on 32-bit, and 8 on 64-bit because of padding.
				Marshal.WriteInt32(ptrBuf2, (IntPtr.Size == 4) ? (4 + Marshal.SystemDefaultCharSize) : 8);
				if (SetupDiGetDeviceInterfaceDetail(hDevInfo, ref deviceInterfaceData, ptrBuf2, size, ref size, ref devinfo))
				{
					Console.WriteLine("");
				}
				index += 1;

				// The device path begins right after the 4-byte cbSize field, so it is read from
				// offset 4.
				string devPath = Marshal.PtrToStringAuto(new IntPtr(ptrBuf2.ToInt64() + 4));
				Marshal.FreeHGlobal(ptrBuf2);
				Console.WriteLine(devPath);
				DeviceClass device = new DeviceClass();
				device.Class = GetRegistryProperty(hDevInfo, devinfo, SPDRP.CLASS);
				device.FriendlyName = GetRegistryProperty(hDevInfo, devinfo, SPDRP.FRIENDLYNAME);
				device.DeviceInstancePath = GetDeviceInstancePath(hDevInfo, devinfo);
				device.DeviceInstance = (uint)devinfo.DevInst;
				device.ChildDevices = GetChildDevice((uint)devinfo.DevInst);
				devices.Add(device);
			}
			return devices;
		}
		#endregion

		/// <summary>
		/// Returns a default NodeStateClass for devnode 0 without calling the API. Otherwise the
		/// raw CR, status and problem numbers are cast into NodeStateClass's enums. sucess is set
		/// when the call succeeded or returned one of the two codes for an absent node, so callers
		/// can treat a detached device as a valid answer.
		/// </summary>
		public static NodeStateClass GetDevNodeStatus( uint DevInst)
		{
			NodeStateClass NodeState = new NodeStateClass();
			if (DevInst != 0) {

				UInt32 _st = 0;
				UInt32 _pb = 0;
				int _cr = CM_Get_DevNode_Status(out _st, out _pb, DevInst, 0 );
				NodeState.cr = (NodeStateClass.NODE_STATE_CR)_cr;
				NodeState.st = (NodeStateClass.NODE_STATE_ST)_st;
				NodeState.pb = (NodeStateClass.NODE_STATE_PB)_pb;

				// CR_SUCCESS or
				// CR_NO_SUCH_DEVINST	デバイスインスタンスコードが正しくない。
				// CR_NO_SUCH_VALUE		ハードウェアが取り付けられていない
			
				if (NodeStateClass.NODE_STATE_CR.CR_SUCCESS == NodeState.cr ||
					NodeStateClass.NODE_STATE_CR.CR_NO_SUCH_DEVINST == NodeState.cr ||
					NodeStateClass.NODE_STATE_CR.CR_NO_SUCH_VALUE == NodeState.cr)
				{
					NodeState.sucess = true;
				}
			}
			return NodeState;
		}
	}

	/// <summary>
	/// Holder for a controller name, its type and a baud rate; the constructor sets an empty name,
	/// baud rate 0 and the same type as the field initializer.
	/// </summary>
	public class TouchConnectPort
	{
		private string _controler;
		private int _baudRate;
		private ControloerType _controlerType = ControloerType.known;

		public string controler { get { return this._controler; } set { _controler = value; } }
		public ControloerType controlerType { get { return this._controlerType; } set { _controlerType = value; } }
		public int baudRate { get { return this._baudRate; } set { _baudRate = value; } }

		public TouchConnectPort()
		{
			this.controler = string.Empty;
			this.baudRate = 0;
			this.controlerType = ControloerType.known;
		}
	}
}
