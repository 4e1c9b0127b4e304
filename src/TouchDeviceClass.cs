/*
 * Identifies which touch controller answers on a named serial port. GetPort looks for the
 * requested name among the system's port names, and checkConnect then runs an ordered list of
 * detectors. Each detector builds its own SerialPort from its settings, opens it, sends an
 * identification command, checks the reply and closes the port. The first detector that succeeds
 * supplies the baud rate, name and type stored in the returned TouchConnectPort. PortControl wraps
 * open, write, read and close so that their failures come back as false instead of exceptions.
 */
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Text.RegularExpressions;
using System.Text;
using System;
namespace TouchDeviceClass
{
	public static class TouchComPort
	{
		//各ポートから応答が可能なコントローラを探す
		public static TouchConnectPort GetPort( string num )
		{
			//各ポートを調べる
			foreach (var name in SerialPort.GetPortNames())
			{
				// The comparison is exact and case-sensitive; a name that is not among the
				// existing ports gives a default TouchConnectPort without any probing.
				if (name.Equals(num))
				{
					return checkConnect(name);
				}
			}
			return new TouchConnectPort();
		}

		//接続できるかチェック
		private static TouchConnectPort checkConnect(string ComPortName)
		{
			var ConnectPort = new TouchConnectPort();
			List<DetectController> CheckerList;

			//TouchDeviceManager FEATURES_TSCDD_COMPATIBILITY
			if ( DeviceSetting.TscddCompatibility())
			{
				// When this setting is on, only the TSCDD detector is tried.
				CheckerList = TscddControllers();
			}
			else
			{
				// Order matters because each detector talks to the device in turn and the first to
				// pass wins: Unitech at 57600, then TSC52, TSC, and finally Unitech at 9600.
				CheckerList = RenvarelControllers();
			}

			foreach (var checker in CheckerList)
			{
				//チェックに通過したら、そのボーレートとコントローラを使っていると判断
				if (checker.Detect(ComPortName))
				{
					// These are read after Detect because the Unitech detectors set their name and
					// type only during a successful Detect.
					ConnectPort.baudRate = checker.BaudRate;
					ConnectPort.controler = checker.ControllerName;
					ConnectPort.controlerType = checker.ControllerType;
					break;
				}
			}
			// If no detector matched, the fields keep their TouchConnectPort defaults.
			return ConnectPort;
		}
		//標準コントローラの一覧
		private static List<DetectController> RenvarelControllers()
		{
			return new List<DetectController>
			{
				new DetectControllerUnitech(),
				new DetectControllerTSC52(),
				new DetectControllerTSC(),
				new DetectControllerUnitech_9600bps(),
			};
		}

		//TSCDD用
		private static List<DetectController> TscddControllers()
		{
			return new List<DetectController>
			{
				new DetectControllerTSCDD()
			};
		}

		//MEE用
		private static List<DetectController> MeeControllers()
		{
			return new List<DetectController>
			{
				new DetectControllerMee()
			};
		}
	}

	// ポート操作クラス
	public static class PortControl
	{
		/// <summary>
		/// Any exception, including access denied when another process holds the port, gives false.
		/// </summary>
		public static bool portOpen(SerialPort com)
		{
			var result = true;
			try
			{
				com.Open();
			}
			catch(System.UnauthorizedAccessException )
			{
				result = false;
			}
			catch
			{
				result = false;
			}
			return result;
		}

		public static bool portWrite(SerialPort com, Byte[] Sendbuf)
		{
			var result = true;
			try
			{
				// Errors, including a timeout after the detector's WriteTimeout, give false.
				com.Write(Sendbuf, 0, Sendbuf.Length);
			}
			catch 
			{
				result = false;
			}
			return result;
		}

		/// <summary>
		/// SerialPort.Read may return fewer bytes than asked, so this loops until the buffer is
		/// full. It returns true only if every byte arrived; for example, with a 4-byte buffer,
		/// reads of 1 and then 3 bytes reach offset 4 and give true, while 1 byte followed by a
		/// timeout stops at offset 1 and gives false.
		/// </summary>
		public static bool portRead(SerialPort com, ref Byte[] Recvbuf)
		{
			var result = false;
			try
			{

				var size = Recvbuf.Length;
				var offset = 0;
				while(size > 0)
				{
					var readSize = 0;
					try
					{
						readSize = com.Read(Recvbuf, offset, size);
					}
					catch(TimeoutException )
					{
						// A timeout ends the loop; bytes already read stay in the buffer, but the
						// result is false.
						readSize = -1;
					}
					if (readSize <= 0)
					{
						break;
					}

					size -= readSize;
					offset += readSize;
				}

				if (Recvbuf.Length == offset)
				{
					result = true;
				}
			}
			catch
			{
				result = false;
			}

			return result;
		}

		public static bool portClose(SerialPort com)
		{
			// Null is accepted so that finally blocks can call this even when the port was never
			// created.
			if (com == null)
			{
				return true;
			}

			var result = true;
			try
			{
				com.Close();
			}
			catch
			{
				result = false;
			}

			return result;
		}
	}

	//クラスを作る時用
	public abstract class DetectController
	{
		//Controller情報を受ける
		#region プロパティ

		//Baudレート
		public virtual int BaudRate { get { return 9600; } }
		//Com情報
		public virtual int DataBits { get { return 8; } }
		/// <summary>
		/// The defaults are 8 data bits, no parity, one stop bit, 9600 baud and 50 ms timeouts;
		/// subclasses override only what differs.
		/// </summary>
		public virtual StopBits StopBits { get { return StopBits.One; } }
		public virtual Parity Parity { get { return Parity.None; } }
		public virtual int ReadTimeout { get { return 50; } }
		public virtual int WriteTimeout { get { return 50; } }
		public virtual bool DtrEnable { get { return false; } }
		public virtual bool RtsEnable { get { return false; } }

		#endregion

		//SerialPortに特定のBaudレート情報等を入れる
		public SerialPort CreatePort(string name)
		{
			// The port is created but not opened; Detect opens it and closes it in its finally
			// block.
			return new SerialPort
			{
				PortName = name,
				BaudRate = this.BaudRate,
				DataBits = this.DataBits,
				StopBits = this.StopBits,
				Parity = this.Parity,
				ReadTimeout = this.ReadTimeout,
				WriteTimeout = this.WriteTimeout,
				DtrEnable = this.DtrEnable,
				RtsEnable = this.RtsEnable,
			};
		}

		/// <summary>
		/// The base detector never matches.
		/// </summary>
		public virtual bool Detect(string PortName)
		{
			return false;
		}

		public virtual string ControllerName
		{
			get { return string.Empty; }
		}
		public virtual ControloerType ControllerType { get { return ControloerType.known; } }
	}

	//TSC用クラス
	public class DetectControllerTSC : DetectController
	{
		//TSC識別用コントローラ名
		public override string ControllerName { get { return "TSC"; } }
		public override ControloerType ControllerType { get { return ControloerType.tsc; } }

		//TSC用識別コマンド
		public virtual byte[] Command { get { return new byte[] { 0x55 }; } }

		/// <summary>
		/// Opens the port, sends Command, reads exactly one byte and accepts it only if it equals
		/// one of the acknowledgement bytes below. The finally block closes the port on every path,
		/// early returns included.
		/// </summary>
		public override bool Detect(string PortName)
		{
			SerialPort com = null;
			Byte[] recv;
			try
			{
				com = CreatePort(PortName);

				if (!PortControl.portOpen(com))
				{
					return false;
				}

				if (!PortControl.portWrite(com, this.Command))
				{
					return false;
				}

				//成功した？
				recv = new Byte[1];
				if (!PortControl.portRead(com, ref recv))
				{
					return false;
				}
				//承認応答を確認します
				List<byte[]> statusList = new List<byte[]>();

				statusList.Add(new byte[] { 0x06 });
				statusList.Add(new byte[] { 0x12 });
				foreach (var status in statusList)
				{
					if (status.SequenceEqual(recv))
					{
						return true;
					}
				}
				return false;
			}
			catch (Exception )
			{
			}
			finally
			{
				PortControl.portClose(com);
			}
			// This is reached only after an exception has been swallowed.
			return false;
		}
	}

	//TSC52用クラス
	public class DetectControllerTSC52 : DetectControllerTSC
	{
		//TSC識別用コントローラ名
		public override string ControllerName { get { return "TSC52"; } }

		/// <summary>
		/// TSC52 reuses the TSC Detect and differs only in its name, type and command byte.
		/// </summary>
		public override ControloerType ControllerType { get { return ControloerType.tsc52; } }

		//TSC用識別コマンド
		public override byte[] Command { get { return new byte[] { 0x2E }; } }
	}
	//TSCDD用クラス
	public class DetectControllerTSCDD : DetectControllerTSC
	{
		// openSDだとtimeout=5000
		public override int WriteTimeout { get { return 5000; } }
		/// <summary>
		/// TSCDD keeps the TSC command 0x55 and reply check, but uses 5000 ms timeouts and raises
		/// DTR and RTS.
		/// </summary>
		public override int ReadTimeout { get { return 5000; } }
		public override bool DtrEnable { get { return true; } }
		public override bool RtsEnable { get { return true; } }
	}

	//unitech用クラス
	public class DetectControllerUnitech : DetectController
	{
		//Command
		//		ENQ		HeaderSize	HeaderType	Check
		//		02		4c(76)		02(2)		04(4)	FS
		//上記の文字にBCC( ACC ^ 04 )を付けた、
		//	02 4c 02 04 FS BCC

		//Unitech用識別文字
		//		STX STX_size	ASSY	型番	BCC
		//		02	41			fc 03	DUS	(BCC)
		// "fc030" とか

		//識別結果
		private string DetectControlerName = string.Empty;
		/// <summary>
		/// These keep their initial values until a Detect succeeds. checkConnect builds new
		/// detector instances on each call, so results do not carry over between calls.
		/// </summary>
		private ControloerType DetectControlerType = ControloerType.known;

		public override string ControllerName { get { return DetectControlerName; } }
		public override ControloerType ControllerType { get { return DetectControlerType; } }

		//Baudレート
		public override int BaudRate { get { return 57600; } }

		public override int WriteTimeout { get { return 300; } }
		public override int ReadTimeout { get { return 300; } }

		public override bool Detect(string PortName)
		{
			//ポートが空いているか？
			//準備
			SerialPort com = null;

			try
			{
				com = CreatePort(PortName);

				if (!PortControl.portOpen(com))
				{
					return false;
				}

				//ヘッダー送信
				//	02 4c 02 04 FS BCC
				if (!PortControl.portWrite(com, new Byte[] { 0x02, 0x4C, 0x02, 0x04, 0x00 }))
				{
					return false;
				}

				//回復待ち
				var recv = new Byte[4];
				// A 4-byte header is expected; byte 0 must be 0x02, byte 1 0x4C and byte 3 0x04,
				// while byte 2 gives the length.
				if (!PortControl.portRead(com, ref recv))
				{
					return false;
				}

				// recv[2] minus one bytes follow; for example, 0x0A means 9 bytes. If recv[2] is
				// 0, the array size is negative, so the exception is caught and Detect returns
				// false.
				if ((0x02 == recv[0]) && (0x4C == recv[1]) && (0x04 == recv[3]))
				{
					//ヘッダーを受信したら帰ってきた行数ぶんを読む
					//読んだ中から、識別ワードを検索する

					var data = new Byte[recv[2] - 1];

					if (!PortControl.portRead(com, ref data))
					{
						return false;
					}
					// The patterns are tried in order, most specific first: DUS, a digit and 100
					// gives DUV; DUS, a digit and 200 gives DUX; any other DUS gives DUS. MTR2 is
					// checked before MTR1, so a payload such as DUS3200 becomes DUX.
					var DeviceName = System.Text.Encoding.ASCII.GetString(data);
					if (Regex.IsMatch(DeviceName, @"DUS[0-9]100"))
					{
						DetectControlerName = "DUV";
						DetectControlerType = ControloerType.duv;
						return true;
					}
					if (Regex.IsMatch(DeviceName, @"DUS[0-9]200"))
					{
						DetectControlerName = "DUX";
						DetectControlerType = ControloerType.dux;
						return true;
					}
					if (Regex.IsMatch(DeviceName, @"MTR2"))
					{
						DetectControlerName = "MTR2000";
						DetectControlerType = ControloerType.mtr2000;
						return true;
					}
					if (Regex.IsMatch(DeviceName, @"MTR1"))
					{
						DetectControlerName = "MTR";
						DetectControlerType = ControloerType.mtr;
						return true;
					}
					if (Regex.IsMatch(DeviceName, @"DUS"))
					{
						DetectControlerName = "DUS";
						DetectControlerType = ControloerType.dus;
						return true;
					}
				}
			}
			catch (Exception )
			{
			}
			finally
			{
				PortControl.portClose(com);
			}
			// This is reached on a header mismatch, when no pattern matches, or after an
			// exception.
			return false;
		}
	}

	/// <summary>
	/// This uses the same Unitech exchange at 9600 baud with 50 ms timeouts, and it is tried last.
	/// </summary>
	public class DetectControllerUnitech_9600bps : DetectControllerUnitech
	{
		//Baudレート
		public override int BaudRate { get { return 9600; } }

		public override int WriteTimeout { get { return 50; } }
		public override int ReadTimeout { get { return 50; } }
	}
}
