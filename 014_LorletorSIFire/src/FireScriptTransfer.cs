/*
 * Reads a panel command from a text file and runs its script over a serial port. Header lines
 * (setindex, setname, seticon) come before a "begin" line, and every later line becomes a script
 * line. FireScriptTransfer runs the script lines in order through xExec: it sends lines, waits for
 * expected text or byte sequences, and can collect bytes into a RecvFile. The fields hold the last
 * sent line, the timeout-retry mode, the end flag and the file. They persist across xExec calls,
 * so each command affects the lines after it. A script must reach endsuccess or endfail.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using Lorletor.Utils;
using Lorletor.Utils.XML;
using Lorletor.SI.Fire.Properties;

namespace Lorletor.SI.Fire {
	public class FireScriptTransfer : SerialTransfer {
		public class PanelCommand {
			public string Name;
			public int Index;
			public Image Icon16;
			public Image Icon32;
			public Image Icon64;
			public List<ScriptLine> Script = new List<ScriptLine>();

			/// <summary>
			/// Lines that are empty or start with "//" after trimming are skipped everywhere. After
			/// "begin", each line is stored as it is with its file line number, even text that
			/// looks like a header command. Any other header line throws with its line number.
			/// </summary>
			public PanelCommand(string path) {
				using (StreamReader r = new StreamReader(path)) {
					string line;
					bool started = false;
					int lineno = 0;
					while ((line = r.ReadLine()) != null) {
						lineno++;
						line = line.TrimStart();
						if (line.StartsWith("//") || line.Length == 0) {
							// nothing
						} else if (started) {
							// script line
							Script.Add(new ScriptLine(lineno, line));
						} else if (line.Equals("begin", StringComparison.InvariantCultureIgnoreCase)) {
							started = true;
						} else if (line.StartsWith("setindex ", StringComparison.InvariantCultureIgnoreCase)) {
							try {
								// Substring(9) drops the nine characters of "setindex ", so
								// "setindex 3" gives Index 3.
								Index = Convert.ToInt32(line.Substring(9));
							} catch {
								throw new Exception("Line " + lineno + ": Bad value: " + line.Substring(9));
							}
						} else if (line.StartsWith("setname ", StringComparison.InvariantCultureIgnoreCase)) {
							Name = sTranslate(lineno, line.Substring(8));
						} else if (line.StartsWith("seticon ", StringComparison.InvariantCultureIgnoreCase)) {
							string icon = line.Substring(8);
							try {
								// A name missing from the resources yields null rather than an
								// exception, so only exceptions raised here become "Unknown icon".
								Icon16 = (Image)Resources.ResourceManager.GetObject(icon+"16");
								Icon32 = (Image)Resources.ResourceManager.GetObject(icon+"32");
								Icon64 = (Image)Resources.ResourceManager.GetObject(icon+"64");
							} catch {
								throw new Exception("Line " + lineno + ": Unknown icon: " + icon);
							}
						} else {
							throw new Exception("Line " + lineno + ": Unknown configuration command: " + line);
						}
					}
				}
			}

			public class ScriptLine {
				public readonly int LineNo;
				public readonly string Line;

				public ScriptLine(int lineNo, string line) {
					LineNo = lineNo;
					Line = line;
				}
			}
		}

		public class RecvFile {
			public readonly string Name;
			public readonly string Ext;
			public readonly string ExtType;
			public readonly bool AutoOpen;
			public readonly List<byte> Data = new List<byte>();

			public RecvFile(string name, string ext, string extType, bool autoOpen) {
				Name = name;
				Ext = ext;
				ExtType = extType;
				AutoOpen = autoOpen;
			}
		}

		readonly PanelCommand mCmd;
		bool mEndFound;
		/// <summary>
		/// Stays null until the first sendline, so a timeout before then is always rethrown.
		/// </summary>
		string mLastLine;
		/// <summary>
		/// Defaults to Error, the first enum value, so timeouts are rethrown until an ontimeout
		/// command switches the mode.
		/// </summary>
		ONTIMEOUT mTimeOutMode;
		int mTimeOutValue;
		RecvFile mFile;

		enum ONTIMEOUT { Error, ResendLast }

		public FireScriptTransfer(PanelCommand cmd) : base(cmd.Name) {
			mCmd = cmd;
		}

		public override void Dispose() {
			base.Dispose();
		}

		public static string sTranslate(string str) {
			return sTranslate(-1, str);
		}

		/// <summary>
		/// Only the text between the first '{' and the first '}' is used, as a resource key, and
		/// the whole string is replaced by that resource. So "{Ok} now" returns the resource Ok,
		/// and "now" is lost. Without both braces the string comes back unchanged. A negative
		/// lineNo leaves out the "Line" prefix.
		/// </summary>
		public static string sTranslate(int lineNo, string str) {
			int i1 = str.IndexOf('{');
			int i2 = str.IndexOf('}');
			if (i1 >= 0 && i2 >= 0) {
				try {
					string t = Resources.ResourceManager.GetString(str.Substring(i1+1, i2-i1-1));
					if (t == null) {
						throw new Exception();
					}
					return t;
				} catch {
					if (lineNo < 0) {
						throw new Exception("Unknown string: "+str);
					} else {
						throw new Exception("Line "+lineNo+": Unknown string: "+str);
					}
				}
			} else {
				return str;
			}
		}

		protected override SerialConfig xSpawnSerialConfig(string comPort) {
			return new SerialConfig {Port = comPort, TimeOutMS = 5000, Baud = 38400, DataBits = 8, Parity = Parity.None, StopBits = StopBits.One};
		}

		/// <summary>
		/// A line runs only if the end flag is still unset, so the first endsuccess stops the loop.
		/// The result is the created file if there is one, otherwise true.
		/// </summary>
		protected override void xTransfer() {
			mCtrl.RecordTry(mCmd.Name, true);
			foreach (PanelCommand.ScriptLine line in mCmd.Script) {
				mCtrl.EnsureShouldContinue();
				if (mEndFound) {
					break;
				}
				xExec(line);
			}
			if (!mEndFound) {
				throw new Exception("Script finished without any end command.");
			}
			if (mFile == null) {
				mCtrl.RecordResultSuccess(true);
			} else {
				mCtrl.RecordResultSuccess(mFile);
			}
		}

		protected void xExec(PanelCommand.ScriptLine line) {
			// The command is the text before the first space, and the parameter is the rest with
			// leading spaces removed.
			int i = line.Line.IndexOf(' ');
			string cmd, cmdPar;
			if (i <= 0) {
				cmd = line.Line;
				cmdPar = string.Empty;
			} else {
				cmd = line.Line.Substring(0, i);
				cmdPar = line.Line.Substring(i+1).TrimStart();
			}
			try {
				if (cmd.Equals("timeoutms", StringComparison.InvariantCultureIgnoreCase)) {
					xTimeOutMS = Convert.ToInt32(cmdPar);
				} else if (cmd.Equals("sendline", StringComparison.InvariantCultureIgnoreCase)) {
					mLastLine = sTranslate(cmdPar);
					xSendLine(mLastLine);
				} else if (cmd.Equals("printtry", StringComparison.InvariantCultureIgnoreCase)) {
					if (cmdPar.Length > 0) {
						mCtrl.RecordTry(sTranslate(cmdPar), false);
					}
				} else if (cmd.Equals("printdone", StringComparison.InvariantCultureIgnoreCase)) {
					if (cmdPar.Length > 0) {
						mCtrl.RecordDone(sTranslate(cmdPar), false);
					}
				} else if (cmd.Equals("sleep", StringComparison.InvariantCultureIgnoreCase)) {
					mCtrl.Sleep(Convert.ToInt32(cmdPar));
				} else if (cmd.Equals("ontimeout", StringComparison.InvariantCultureIgnoreCase)) {
					// The syntax is "resendlastandtryagain N". That keyword is compared
					// case-sensitively, and N is the number of resends allowed.
					string[] sp = cmdPar.Split(new [] {" "}, StringSplitOptions.RemoveEmptyEntries);
					if (sp.Length < 2) {
						throw new Exception("Invalid parameters in command: " + line.Line);
					}
					mTimeOutValue = 0;
					if (sp[0].Equals("resendlastandtryagain") && int.TryParse(sp[1], out mTimeOutValue)) {
						mTimeOutMode = ONTIMEOUT.ResendLast;
					} else {
						throw new Exception("Invalid parameters in command: " + line.Line);
					}
				} else if (cmd.Equals("recvawaitline", StringComparison.InvariantCultureIgnoreCase)) {
					// The parameter holds alternatives separated by '|'. A received line matches
					// when it contains any of them, ignoring case, and lines that match none are
					// discarded. Each attempt gets a fresh deadline of xTimeOutMS. With N=2, a
					// timeout resends the last line on counts 0 and 1, and the third timeout is
					// rethrown.
					int count = 0;
					while (true) {
						try {
							DateTime t0 = DateTime.UtcNow;
							DateTime t = t0.AddMilliseconds(xTimeOutMS);
							string[] recvs = cmdPar.ToLower().Split('|');
							string recv;
							do {
								mCtrl.EnsureShouldContinue();
								recv = xRecvLine((int) (t-DateTime.UtcNow).TotalMilliseconds);
							} while (!Array.Exists(recvs, r => recv.ToLower().Contains(r)));
							break;
						} catch (TimeoutException) {
							if (mTimeOutMode == ONTIMEOUT.ResendLast && mLastLine != null && count < mTimeOutValue) {
								xSendLine(mLastLine);
							} else {
								throw;
							}
						}
						count++;
					}
				} else if (cmd.Equals("recvawaitbytes", StringComparison.InvariantCultureIgnoreCase)) {
					// The parameter is a list of decimal byte values. The received bytes are kept
					// in a sliding window as long as the expected sequence. For "6 13", receiving
					// 1, 6, 13 gives the window [1,6] and then [6,13], which matches. The window
					// and r are declared outside the retry loop, so they survive resends.
					string[] sSend = cmdPar.Split(new [] {" "}, StringSplitOptions.RemoveEmptyEntries);
					var send = new byte[sSend.Length];
					for (int j = 0; j < sSend.Length; j++) {
						send[j] = Convert.ToByte(sSend[j]);
					}
					int r = 0;
					var recv = new byte[send.Length];
					int count = 0;
					while (true) {
						try {
							DateTime t0 = DateTime.UtcNow;
							DateTime t = t0.AddMilliseconds(xTimeOutMS);
							do {
								mCtrl.EnsureShouldContinue();
								byte b = xRecvByte((int)(t-DateTime.UtcNow).TotalMilliseconds);
								if (r < recv.Length) {
									recv[r] = b;
								} else {
									for (int k = 0; k < recv.Length-1; k++) {
										recv[k] = recv[k+1];
									}
									recv[recv.Length - 1] = b;
								}
								r++;
							} while (r < recv.Length || !Collections.AllEquals(send, recv));
							break;
						} catch (TimeoutException) {
							if (mTimeOutMode == ONTIMEOUT.ResendLast && mLastLine != null && count < mTimeOutValue) {
								xSendLine(mLastLine);
							} else {
								throw;
							}
						}
						count++;
					}
				} else if (cmd.Equals("endsuccess", StringComparison.InvariantCultureIgnoreCase)) {
					mEndFound = true;
				} else if (cmd.Equals("endfail", StringComparison.InvariantCultureIgnoreCase)) {
					// The flag is set before throwing. The translated message then gets its "Line"
					// prefix from the handler at the end of this method.
					mEndFound = true;
					throw new Exception(sTranslate(cmdPar));
				} else if (cmd.Equals("createfile", StringComparison.InvariantCultureIgnoreCase)) {
					// The syntax is "ext type name [autoopen]". Underscores become spaces after
					// splitting, so the fields can contain spaces. A later createfile replaces the
					// earlier file and drops its data.
					string[] sp = cmdPar.Split(new [] {" "}, StringSplitOptions.RemoveEmptyEntries);
					for (int k = 0; k < sp.Length; k++) {
						sp[k] = sp[k].Replace('_', ' ');
					}
					if (sp.Length < 3) {
						throw new Exception("Invalid parameters in command: " + line.Line);
					}
					mFile = new RecvFile(sp[2], sp[0], sTranslate(sp[1]), sp.Length >= 4 && sp[3].Equals("autoopen", StringComparison.InvariantCultureIgnoreCase));
				} else if (cmd.Equals("writefile", StringComparison.InvariantCultureIgnoreCase)) {
					if (mFile == null) {
						throw new Exception("No file created: "+line.Line);
					}
					try {
						// Bytes are given in decimal. Any value that is not a valid byte fails the
						// whole line as invalid parameters.
						foreach (string f in cmdPar.Split(new [] {" "}, StringSplitOptions.RemoveEmptyEntries)) {
							mFile.Data.Add(Convert.ToByte(f));
						}
					} catch {
						throw new Exception("Invalid parameters in command: " + line.Line);
					}
				} else if (cmd.Equals("recvfile", StringComparison.InvariantCultureIgnoreCase)) {
					if (mFile == null) {
						throw new Exception("No file created: "+line.Line);
					}
					// The single parameter is a number passed both to StartFirstStage and to
					// xRecvBytes, and the received bytes are appended to the file's data.
					int tout = Convert.ToInt32(cmdPar);
					mCtrl.StartFirstStage(tout, 1);
					mFile.Data.AddRange(xRecvBytes(tout, true));
				} else {
					throw new Exception("Unknown script command: " + line.Line);
				}
			} catch (TimeoutException) {
				throw;
			} catch (TaskControl.ExceptionStopped) {
				throw;
			} catch (Exception e) {
				throw new Exception("Line " + line.LineNo + ": " + e.Message, e);
			}
		}
	}
}
