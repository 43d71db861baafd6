/*
 * Converts a product CSV into the serialized OrderProducts XML written beside it. GenerateXML runs
 * a fixed sequence on one StreamReader: reset state, read the key/value configuration section,
 * read the product header row to map column names to indexes, then read each data row into the
 * mCurrent* fields and turn it into an OrderProduct. The column indexes and the per-row values are
 * instance state shared between these steps, so xReadNext refuses to run until every index is
 * known. Configuration values are applied to the collection last, and then it is saved. Any
 * exception is reported in a message box instead of propagating.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;

using Lorletor.SI.LoopCalculator.Properties;
using Lorletor.Utils;

namespace Lorletor.SI.LoopCalculator
{
	public class ProductCSVToXML
	{
		/// <summary>
		/// Column positions from the header row. A value of -1 means the header was not found,
		/// which xAreSomeIndexesUnknown treats as invalid.
		/// </summary>
		private int mCurrentCodeIndex = -1;
		/// <summary>
		/// Company names taken from ProductID_ headers, kept parallel to mCurrentProductIDIndexes:
		/// entry i names the column at index i.
		/// </summary>
		private List<string> mCurrentProductIDNames = new List<string>();
		private List<int> mCurrentProductIDIndexes = new List<int>();
		private int mCurrentDescIndex = -1;
		private int mCurrentFullDescIndex = -1;
		private int mCurrentEnabledIndex = -1;
		private int mCurrentTypeIndex = -1;
		private int mCurrentTypeIDsIndex = -1;
		private int mCurrentLoopsIndex = -1;
		private int mCurrentBatteryIndex = -1;
		private int mMaxLoopCurrentIndex = -1;
		private int mLoopSignalCurrentIndex = -1;
		private int mCurrentLowWarningPercentIndex = -1;
		private int mCurrentHighWarningPercentIndex = -1;
		private int mCurrentMarkUpIndex = -1;
		private int mCurrentMaxVoltDropIndex = -1;
		private int mCurrentMaxLoopDevicesIndex = -1;
		private int mCurrentMaxLoopSoundersIndex = -1;
		private int mCurrentMaxLoopIOsIndex = -1;
		private int mCurrentMaxLoopSounderIOsIndex = -1;
		private int mCurrentMaxZMUDevicesIndex = -1;
		private int mCurrentMaxLoopLengthIndex = -1;
		private int mCurrentMaxConvSounderCurrentIndex = -1;
		private int mCurrentCurrentQIndex = -1;
		private int mCurrentCurrentAIndex = -1;
		private int mCurrentCurrentALowIndex = -1;
		private int mCurrentCurrentAMedIndex = -1;
		private int mCurrentCurrentAHighIndex = -1;
		private int mCurrentCurrentLEDIndex = -1;
		/// <summary>
		/// Key/value pairs from the configuration section, applied to the output by
		/// xApplyOrderProductsConfig.
		/// </summary>
		private Dictionary<string, string> mCurrentConfig = new Dictionary<string, string>();

		/// <summary>
		/// The fields below hold the values of the row most recently read by xReadNext.
		/// xCreateQuoteProduct consumes them before the next read overwrites them.
		/// </summary>
		private OrderProducts mOrderProducts;
		private string mCurrentCode;
		private string[] mCurrentProductIDs;
		private string mCurrentDesc;
		private string mCurrentFullDesc;
		private OrderProduct.TYPE mCurrentType;
		private string mCurrentEnabled;
		private int mCurrentLoops;
		private decimal mCurrentBattery;
		private decimal mCurrentMaxLoopCurrent;
		private decimal mCurrentLoopSignalCurrent;
		private decimal mCurrentLowWarningPercent;
		private decimal mCurrentHighWarningPercent;
		private decimal mCurrentCurrentMarkUp;
		private decimal mCurrentMaxVoltDrop;
		private int mCurrentMaxLoopDevices;
		private int mCurrentMaxLoopSounders;
		private int mCurrentMaxLoopIOs;
		private int mCurrentMaxLoopSounderIOs;
		private int mCurrentMaxZMUDevices;
		private int mCurrentMaxLoopLength;
		private decimal mCurrentMaxConvSounderCurrent;
		private int[] mCurrentTypeIDs = new int[0];
		private decimal mCurrentCurrentQ;
		private decimal mCurrentCurrentA;
		private decimal mCurrentCurrentALow = 0;
		private decimal mCurrentCurrentAMed = 0;
		private decimal mCurrentCurrentAHigh = 0;
		private decimal mCurrentCurrentLED;

		/// <summary>
		/// Carries across rows so that consecutive blank category rows can be collapsed. Comment
		/// rows leave it unchanged.
		/// </summary>
		private bool mLastProductWasBlankCat;
		private Form mDlg;


		/// <summary>
		/// Output goes to outputName in the CSV's directory. Configuration is applied only after
		/// all rows are read, and saving happens only if reading finished without throwing. A
		/// header or row error surfaces as a message box owned by dlg.
		/// </summary>
		public void GenerateXML(Form dlg, string csvPath, string outputName)
		{
			mDlg = dlg;
			mOrderProducts = new OrderProducts();

			try
			{
				// The order of these calls matters because each consumes lines from the same
				// reader, so the configuration section must come before the products header.
				using (StreamReader sr = new StreamReader(csvPath, Encoding.Default))
				{
					xResetForRead();
					xReadConfiguration(sr);
					xReadIndexes(sr);

					while (xReadNext(sr))
					{
						xCreateQuoteProduct();
					}
				}

				xApplyOrderProductsConfig();
				OrderProducts.sSave(Path.Combine(Path.GetDirectoryName(csvPath), outputName), mOrderProducts);
			}
			catch (Exception e)
			{
				xPrintMsg(e);
			}
		}

		/// <summary>
		/// Resets the header mappings and configuration listed here before a new read.
		/// </summary>
		private void xResetForRead()
		{
			mCurrentProductIDNames.Clear();
			mCurrentProductIDIndexes.Clear();
			mCurrentCodeIndex = -1;
			mCurrentDescIndex = -1;
			mCurrentFullDescIndex = -1;
			mCurrentTypeIndex = -1;
			mCurrentTypeIDsIndex = -1;
			mCurrentLoopsIndex = -1;
			mCurrentBatteryIndex = -1;
			mMaxLoopCurrentIndex = -1;
			mLoopSignalCurrentIndex = -1;
			mCurrentMaxVoltDropIndex = -1;
			mCurrentMaxLoopDevicesIndex = -1;
			mCurrentMaxLoopSoundersIndex = -1;
			mCurrentMaxLoopIOsIndex = -1;
			mCurrentMaxLoopSounderIOsIndex = -1;
			mCurrentMaxZMUDevicesIndex = -1;
			mCurrentMaxLoopLengthIndex = -1;
			mCurrentMaxConvSounderCurrentIndex = -1;
			mCurrentLowWarningPercentIndex = -1;
			mCurrentHighWarningPercentIndex = -1;
			mCurrentMarkUpIndex = -1;
			mCurrentCurrentQIndex = -1;
			mCurrentCurrentAIndex = -1;
			mCurrentCurrentLEDIndex = -1;
			mCurrentConfig.Clear();
		}

		/// <summary>
		/// Skips lines until one contains ::Configuration. An empty line or end of file also ends
		/// the skip, and reading continues from the following line.
		/// </summary>
		private void xReadConfiguration(StreamReader sr)
		{
			string line;
			while (!string.IsNullOrEmpty(line = sr.ReadLine()))
			{
				if (line.ContainsI("::Configuration"))
				{
					break;
				}
			}


			// Each row becomes one entry while it has at least two cells and a non-empty first
			// cell. The key is the first cell and the value is the first non-empty cell after it:
			// cells Title, empty, Price List give Title -> Price List. A row whose other cells are
			// all empty stores nothing, and a repeated key keeps its last value. The row that ends
			// the loop is consumed as well.
			string[] cols = null;
			while ((cols = xRead(sr)) != null
				&& cols.Length >= 2
				&& !string.IsNullOrEmpty(cols[0]))
			{
				int i = 1;
				for (; i < cols.Length && string.IsNullOrEmpty(cols[i]); ++i)
				{ }

				if (i > 0 && i < cols.Length)
				{
					mCurrentConfig[cols[0]] = cols[i];
				}
			}
		}

		/// <summary>
		/// Skips ahead to the ::Products marker line the same way, then treats the next row as the
		/// header.
		/// </summary>
		private void xReadIndexes(StreamReader sr)
		{
			string line;
			while (!string.IsNullOrEmpty(line = sr.ReadLine()))
			{
				if (line.ContainsI("::Products"))
				{
					break;
				}
			}

			string[] cols = xRead(sr);
			// End of file right after the marker means there is no header row.
			if (cols == null)
			{ throw new Exception("Invalid CSV file."); }

			// Headers match ignoring case. If a single-column name appears twice, the later column
			// wins.
			for (int i = 0; i < cols.Length; ++i)
			{
				if (cols[i].Equals("ID", StringComparison.InvariantCultureIgnoreCase))
				{
					mCurrentCodeIndex = i;
				}
				else if (cols[i].StartsWithI("ProductID_"))
				{
					// Every ProductID_ column is kept, with the text after the prefix as the
					// company name; for example, ProductID_X gives company X.
					mCurrentProductIDNames.Add(cols[i].Substring("ProductID_".Length));
					mCurrentProductIDIndexes.Add(i);
				}
				else if (cols[i].Equals("Description", StringComparison.InvariantCultureIgnoreCase))
				{
					mCurrentDescIndex = i;
				}
				else if (cols[i].Equals("FullDescription", StringComparison.InvariantCultureIgnoreCase))
				{
					mCurrentFullDescIndex = i;
				}
				else if (cols[i].Equals("Enabled", StringComparison.InvariantCultureIgnoreCase))
				{
					mCurrentEnabledIndex = i;
				}
				else if (cols[i].Equals("Type", StringComparison.InvariantCultureIgnoreCase))
				{
					mCurrentTypeIndex = i;
				}
				else if (cols[i].Equals("DeviceTypes", StringComparison.InvariantCultureIgnoreCase))
				{
					mCurrentTypeIDsIndex = i;
				}
				else if (cols[i].Equals("Loops", StringComparison.InvariantCultureIgnoreCase))
				{
					mCurrentLoopsIndex = i;
				}
				else if (cols[i].Equals("BatteryAH", StringComparison.InvariantCultureIgnoreCase))
				{
					mCurrentBatteryIndex = i;
				}
				else if (cols[i].Equals("MaxLoopCurrent", StringComparison.InvariantCultureIgnoreCase))
				{
					mMaxLoopCurrentIndex = i;
				}
				else if (cols[i].Equals("LoopSignalCurrent", StringComparison.InvariantCultureIgnoreCase))
				{
					mLoopSignalCurrentIndex = i;
				}
				else if (cols[i].Equals("LowWarningPercent", StringComparison.InvariantCultureIgnoreCase))
				{
					mCurrentLowWarningPercentIndex = i;
				}
				else if (cols[i].Equals("HighWarningPercent", StringComparison.InvariantCultureIgnoreCase))
				{
					mCurrentHighWarningPercentIndex = i;
				}
				else if (cols[i].Equals("CurrentMarkUp", StringComparison.InvariantCultureIgnoreCase))
				{
					mCurrentMarkUpIndex = i;
				}
				else if (cols[i].Equals("MaxVoltDrop", StringComparison.InvariantCultureIgnoreCase))
				{
					mCurrentMaxVoltDropIndex = i;
				}
				else if (cols[i].Equals("MaxLoopDevices", StringComparison.InvariantCultureIgnoreCase))
				{
					mCurrentMaxLoopDevicesIndex = i;
				}
				else if (cols[i].Equals("MaxLoopSounders", StringComparison.InvariantCultureIgnoreCase))
				{
					mCurrentMaxLoopSoundersIndex = i;
				}
				else if (cols[i].Equals("MaxLoopIOs", StringComparison.InvariantCultureIgnoreCase))
				{
					mCurrentMaxLoopIOsIndex = i;
				}
				else if (cols[i].Equals("MaxLoopSounderAndIOs", StringComparison.InvariantCultureIgnoreCase))
				{
					mCurrentMaxLoopSounderIOsIndex = i;
				}
				else if (cols[i].Equals("MaxZMUDevices", StringComparison.InvariantCultureIgnoreCase))
				{
					mCurrentMaxZMUDevicesIndex = i;
				}
				else if (cols[i].Equals("MaxLoopLength", StringComparison.InvariantCultureIgnoreCase))
				{
					mCurrentMaxLoopLengthIndex = i;
				}
				else if (cols[i].Equals("MaxConvSounderCurrent", StringComparison.InvariantCultureIgnoreCase))
				{
					mCurrentMaxConvSounderCurrentIndex = i;
				}
				else if (cols[i].Equals("CurrentIdle", StringComparison.InvariantCultureIgnoreCase))
				{
					// CurrentIdle fills the Q index and CurrentAlarm fills the A index. The Low,
					// Med and High alarm columns are mapped separately below.
					mCurrentCurrentQIndex = i;
				}
				else if (cols[i].Equals("CurrentAlarm", StringComparison.InvariantCultureIgnoreCase))
				{
					mCurrentCurrentAIndex = i;
				}
				else if (cols[i].Equals("CurrentAlarmLow", StringComparison.InvariantCultureIgnoreCase))
				{
					mCurrentCurrentALowIndex = i;
				}
				else if (cols[i].Equals("CurrentAlarmMed", StringComparison.InvariantCultureIgnoreCase))
				{
					mCurrentCurrentAMedIndex = i;
				}
				else if (cols[i].Equals("CurrentAlarmHigh", StringComparison.InvariantCultureIgnoreCase))
				{
					mCurrentCurrentAHighIndex = i;
				}
				else if (cols[i].Equals("CurrentLED", StringComparison.InvariantCultureIgnoreCase))
				{
					mCurrentCurrentLEDIndex = i;
				}
			}

			// Every listed column, including at least one ProductID_ column, must be present, or
			// the whole file is rejected.
			if (xAreSomeIndexesUnknown())
			{
				throw new Exception("Invalid CSV file.");
			}
		}

		private bool xAreSomeIndexesUnknown()
		{
			return mCurrentProductIDNames.Count == 0
				|| mCurrentProductIDIndexes.Count == 0
				|| mCurrentCodeIndex < 0
				|| mCurrentDescIndex < 0
				|| mCurrentFullDescIndex < 0
				|| mCurrentEnabledIndex < 0
				|| mCurrentTypeIndex < 0
				|| mCurrentTypeIDsIndex < 0
				|| mCurrentLoopsIndex < 0
				|| mCurrentBatteryIndex < 0
				|| mMaxLoopCurrentIndex < 0
				|| mLoopSignalCurrentIndex < 0
				|| mCurrentLowWarningPercentIndex < 0
				|| mCurrentHighWarningPercentIndex < 0
				|| mCurrentMarkUpIndex < 0
				|| mCurrentMaxVoltDropIndex < 0
				|| mCurrentMaxLoopDevicesIndex < 0
				|| mCurrentMaxLoopSoundersIndex < 0
				|| mCurrentMaxLoopIOsIndex < 0
				|| mCurrentMaxZMUDevicesIndex < 0
				|| mCurrentMaxLoopSounderIOsIndex < 0
				|| mCurrentMaxLoopLengthIndex < 0
				|| mCurrentMaxConvSounderCurrentIndex < 0
				|| mCurrentCurrentQIndex < 0
				|| mCurrentCurrentAIndex < 0
				|| mCurrentCurrentALowIndex < 0
				|| mCurrentCurrentAMedIndex < 0
				|| mCurrentCurrentAHighIndex < 0
				|| mCurrentCurrentLEDIndex < 0;
		}

		/// <summary>
		/// Copies Title, UpdatedBy, ID and UpdateURL verbatim when present. Version is set only
		/// when it parses as an int, so a non-numeric value keeps the OrderProducts default.
		/// CreateDate is stamped with the local time of conversion.
		/// </summary>
		private void xApplyOrderProductsConfig()
		{
			if (mOrderProducts == null)
			{ throw new Exception("Configuration not loaded."); }

			String value;

			if (mCurrentConfig.TryGetValue("Title", out value))
			{
				mOrderProducts.Title = value;
			}

			if (mCurrentConfig.TryGetValue("UpdatedBy", out value))
			{
				mOrderProducts.UpdatedBy = value;
			}

			if (mCurrentConfig.TryGetValue("ID", out value))
			{
				mOrderProducts.ID = value;
			}

			int tempInt;
			if (mCurrentConfig.TryGetValue("Version", out value) && int.TryParse(value, out tempInt))
			{
				mOrderProducts.Version = tempInt;
			}

			if (mCurrentConfig.TryGetValue("UpdateURL", out value))
			{
				mOrderProducts.UpdateURL = value;
			}

			mOrderProducts.CreateDate = DateTime.Now;
		}

		private void xPrintMsg(string msg)
		{
			MessageBox.Show(mDlg, msg, Resources.GeneralError, MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}

		private void xPrintMsg(Exception ex)
		{
			xPrintMsg(ex.Message);
		}

		/// <summary>
		/// Returns null at end of file, which callers use as their stop signal. Otherwise it
		/// returns the line split by Files.sParseCSVLine.
		/// </summary>
		private string[] xRead(StreamReader sr)
		{
			string line = sr.ReadLine();
			if (line == null)
			{ return null; }

			return Files.sParseCSVLine(line);
		}

		/// <summary>
		/// Turns the current row fields into an OrderProduct and appends it, unless the row was a
		/// comment row (type NA).
		/// </summary>
		private void xCreateQuoteProduct()
		{
			if (mCurrentType == OrderProduct.TYPE.NA)
			{
				return;
			}

			OrderProduct qp = new OrderProduct();

			qp.ID = mCurrentCode;
			// Joins the non-empty brand IDs with " / ", removing duplicates while ignoring case
			// and keeping the first spelling: A1, a1, empty, B2 gives "A1 / B2".
			qp.ProductID = string.Join(" / ", mCurrentProductIDs.Where(r => !string.IsNullOrEmpty(r)).Distinct(StringComparer.InvariantCultureIgnoreCase));

			List<OrderProductId> productIDs = new List<OrderProductId>();
			// mCurrentProductIDs is built in header order, so index i matches company name i.
			// Empty cells are left out of ProductIDs.
			for (int i = 0; i < mCurrentProductIDNames.Count; ++i)
			{
				if (!string.IsNullOrEmpty(mCurrentProductIDs[i]))
				{
					productIDs.Add(new OrderProductId()
					{
						Company = mCurrentProductIDNames[i],
						ProductId = mCurrentProductIDs[i]
					});
				}
			}
			qp.ProductIDs = productIDs.ToArray();

			// If any of Low, Med or High is positive, all three are taken as given, even when some
			// are zero. Otherwise the single CurrentAlarm value fills all three. Example: Low 0,
			// Med 0, High 0 with Alarm 12 gives 12/12/12, while Low 8 with the others 0 gives
			// 8/0/0 whatever Alarm holds.
			if ((mCurrentCurrentALow > 0) || (mCurrentCurrentAMed > 0) || (mCurrentCurrentAHigh > 0))
			{
				qp.CurrentAlarmLow = mCurrentCurrentALow;
				qp.CurrentAlarmMed = mCurrentCurrentAMed;
				qp.CurrentAlarmHigh = mCurrentCurrentAHigh;
			}
			else
			{
				qp.CurrentAlarmLow = mCurrentCurrentA;
				qp.CurrentAlarmMed = mCurrentCurrentA;
				qp.CurrentAlarmHigh = mCurrentCurrentA;
			}
			qp.CurrentIdle = mCurrentCurrentQ;
			qp.CurrentLEDExtra = mCurrentCurrentLED;
			qp.Loops = mCurrentLoops;
			qp.Name = mCurrentDesc;
			qp.FullDescription = mCurrentFullDesc;
			qp.PanelBatteryAH = mCurrentBattery;
			qp.MaxLoopCurrent = mCurrentMaxLoopCurrent;
			qp.LoopSignalCurrent = mCurrentLoopSignalCurrent;
			qp.LowWarningPercent = mCurrentLowWarningPercent;
			qp.HighWarningPercent = mCurrentHighWarningPercent;
			qp.CurrentMarkUp = mCurrentCurrentMarkUp;
			qp.MaxVoltDrop = mCurrentMaxVoltDrop;
			qp.MaxLoopDevices = mCurrentMaxLoopDevices;
			qp.MaxLoopSounders = mCurrentMaxLoopSounders;
			qp.MaxLoopIOs = mCurrentMaxLoopIOs;
			qp.MaxLoopSounderIOsCombined = mCurrentMaxLoopSounderIOs;
			qp.MaxZMUDevices = mCurrentMaxZMUDevices;
			qp.MaxLoopLength = mCurrentMaxLoopLength;
			qp.MaxConvSounderCurrent = mCurrentMaxConvSounderCurrent;
			qp.TypeIDs = mCurrentTypeIDs.ToList();
			qp.Type = mCurrentType;

			// Only these words, matched through EqualsI, enable the product. An empty cell or any
			// other text leaves it disabled.
			qp.Enabled = "Y".EqualsI(mCurrentEnabled)
				|| "YES".EqualsI(mCurrentEnabled)
				|| "YEAH".EqualsI(mCurrentEnabled)
				|| "YEP".EqualsI(mCurrentEnabled)
				|| "T".EqualsI(mCurrentEnabled)
				|| "TRUE".EqualsI(mCurrentEnabled)
				|| "E".EqualsI(mCurrentEnabled)
				|| "ENABLE".EqualsI(mCurrentEnabled)
				|| "ENABLED".EqualsI(mCurrentEnabled);

			// Consecutive blank category rows are collapsed into one.
			if (qp.Type == OrderProduct.TYPE.Category && qp.Name.Length == 0)
			{
				// Comment rows between two blank categories do not break the run, because they
				// never reach this check.
				if (mLastProductWasBlankCat)
				{ return; }

				mLastProductWasBlankCat = true;
			}
			else
			{
				mLastProductWasBlankCat = false;
			}

			mOrderProducts.Products.Add(qp);
		}

		/// <summary>
		/// Returns false only at end of file. It throws if called before xReadIndexes has mapped
		/// every column. A data row overwrites the mCurrent* fields, so xCreateQuoteProduct must
		/// run before the next call.
		/// </summary>
		private bool xReadNext(StreamReader sr)
		{
			if (xAreSomeIndexesUnknown())
			{
				throw new InvalidOperationException("Location indexes are not yet known.");
			}

			string[] lines = xRead(sr);
			if (lines == null)
			{ return false; }

			// Skip a comment row.
			if (string.IsNullOrEmpty(lines[0]))
			{
				// NA tells xCreateQuoteProduct to drop this row. The other fields keep the
				// previous row's values, but they are not used.
				mCurrentType = OrderProduct.TYPE.NA;
				return true;
			}

			int missingData = 0;

			// A row shorter than the header throws here or below when an index lies past its end,
			// and that aborts the whole conversion.
			mCurrentProductIDs = mCurrentProductIDIndexes.Select(r => lines[r]).ToArray();

			mCurrentCode = lines[mCurrentCodeIndex];
			mCurrentDesc = lines[mCurrentDescIndex];
			mCurrentFullDesc = lines[mCurrentFullDescIndex];
			mCurrentEnabled = lines[mCurrentEnabledIndex];
			
			// Type codes match ignoring case. Any unrecognized or empty code, not only "cat",
			// becomes Category.
			string type = lines[mCurrentTypeIndex];
			if (type.Equals("cat", StringComparison.InvariantCultureIgnoreCase))
			{
				mCurrentType = OrderProduct.TYPE.Category;
			}
			else if (type.Equals("auxboard", StringComparison.InvariantCultureIgnoreCase))
			{
				mCurrentType = OrderProduct.TYPE.AuxBoard;
			}
			else if (type.Equals("convs", StringComparison.InvariantCultureIgnoreCase))
			{
				mCurrentType = OrderProduct.TYPE.ConventionalSounder;
			}
			else if (type.Equals("convd", StringComparison.InvariantCultureIgnoreCase))
			{
				mCurrentType = OrderProduct.TYPE.ConventionalDetector;
			}
			else if (type.Equals("convc", StringComparison.InvariantCultureIgnoreCase))
			{
				mCurrentType = OrderProduct.TYPE.ConventionalCallPoint;
			}
			else if (type.Equals("loop", StringComparison.InvariantCultureIgnoreCase))
			{
				mCurrentType = OrderProduct.TYPE.AddressableDevice;
			}
			else if (type.Equals("panel", StringComparison.InvariantCultureIgnoreCase))
			{
				mCurrentType = OrderProduct.TYPE.Panel;
			}
			else
			{
				mCurrentType = OrderProduct.TYPE.Category;
			}

			// Numeric cells go through xReadInt32 and xReadDecimial, so "?" or unparsable text
			// reads as 0.
			mCurrentLoops = xReadInt32(lines[mCurrentLoopsIndex], ref missingData);
			mCurrentBattery = xReadDecimial(lines[mCurrentBatteryIndex], ref missingData, 0);

			mCurrentMaxLoopCurrent = xReadDecimial(lines[mMaxLoopCurrentIndex], ref missingData, 0);
			mCurrentLoopSignalCurrent = xReadDecimial(lines[mLoopSignalCurrentIndex], ref missingData, 0);
			mCurrentLowWarningPercent = xReadDecimial(lines[mCurrentLowWarningPercentIndex], ref missingData, 0);
			mCurrentHighWarningPercent = xReadDecimial(lines[mCurrentHighWarningPercentIndex], ref missingData, 0);
			mCurrentCurrentMarkUp = xReadDecimial(lines[mCurrentMarkUpIndex], ref missingData, 0);
			mCurrentMaxVoltDrop = xReadDecimial(lines[mCurrentMaxVoltDropIndex], ref missingData, 0);
			mCurrentMaxLoopDevices = xReadInt32(lines[mCurrentMaxLoopDevicesIndex], ref missingData);
			mCurrentMaxLoopSounders = xReadInt32(lines[mCurrentMaxLoopSoundersIndex], ref missingData);
			mCurrentMaxLoopIOs = xReadInt32(lines[mCurrentMaxLoopIOsIndex], ref missingData);
			mCurrentMaxLoopSounderIOs = xReadInt32(lines[mCurrentMaxLoopSounderIOsIndex], ref missingData);
			mCurrentMaxZMUDevices = xReadInt32(lines[mCurrentMaxZMUDevicesIndex], ref missingData);
			mCurrentMaxLoopLength = xReadInt32(lines[mCurrentMaxLoopLengthIndex], ref missingData);
			mCurrentMaxConvSounderCurrent = xReadDecimial(lines[mCurrentMaxConvSounderCurrentIndex], ref missingData, 0);

			mCurrentCurrentA = xReadDecimial(lines[mCurrentCurrentAIndex], ref missingData, 0);
			mCurrentCurrentALow = xReadDecimial(lines[mCurrentCurrentALowIndex], ref missingData, 0);
			mCurrentCurrentAMed = xReadDecimial(lines[mCurrentCurrentAMedIndex], ref missingData, 0);
			mCurrentCurrentAHigh = xReadDecimial(lines[mCurrentCurrentAHighIndex], ref missingData, 0);
			mCurrentCurrentLED = xReadDecimial(lines[mCurrentCurrentLEDIndex], ref missingData, 0);
			mCurrentCurrentQ = xReadDecimial(lines[mCurrentCurrentQIndex], ref missingData, 0);
			// A semicolon-separated list such as "3;7" gives [3, 7], and an empty cell gives [0].
			mCurrentTypeIDs = xReadInt32s(lines[mCurrentTypeIDsIndex], ref missingData, 0);

			return true;
		}

		/// <summary>
		/// A cell of "?" counts as missing and returns valueIfMissing. Otherwise double quotes,
		/// pound signs and commas are stripped before parsing, so "£1,250.50" gives 1250.50. Text
		/// that still fails to parse also returns valueIfMissing but is not counted as missing.
		/// Parsing uses the current culture.
		/// </summary>
		private decimal xReadDecimial(string str, ref int missingData, decimal valueIfMissing)
		{
			if (str.Equals("?"))
			{
				++missingData;
				return valueIfMissing;
			}

			decimal val;
			if (!decimal.TryParse(str.Replace("\"", string.Empty).Replace("£", string.Empty).Replace(",", string.Empty), out val))
			{
				val = valueIfMissing;
			}
			return val;
		}

		/// <summary>
		/// Splits on semicolons and parses each part with xReadDecimial, with any part that fails
		/// becoming 0. A whole cell of "?" gives a one-element array holding valueIfMissing.
		/// </summary>
		private decimal[] xReadDecimials(string str, ref int missingData, decimal valueIfMissing)
		{
			if (str.Equals("?"))
			{
				++missingData;
				return new decimal[] { valueIfMissing };
			}

			List<decimal> vals = new List<decimal>();
			foreach (string exp in str.Split(';'))
			{
				vals.Add(xReadDecimial(exp, ref missingData, 0));
			}

			if (vals.Count == 0) vals.Add(valueIfMissing);

			return vals.ToArray();
		}

		/// <summary>
		/// Uses the same cleanup and "?" handling as xReadDecimial, but missing or unparsable text
		/// always yields 0. A fractional value such as "2.5" fails int.TryParse and becomes 0.
		/// </summary>
		private int xReadInt32(string str, ref int missingData)
		{
			if (str.Equals("?"))
			{
				++missingData;
				return 0;
			}

			int val;
			if (!int.TryParse(str.Replace("\"", string.Empty).Replace("£", string.Empty).Replace(",", string.Empty), out val))
			{
				val = 0;
			}
			return val;
		}

		/// <summary>
		/// Parses each part through xReadInt32, so an empty or bad part becomes 0 rather than being
		/// skipped: "4;;x" gives [4, 0, 0].
		/// </summary>
		private int[] xReadInt32s(string str, ref int missingData, int valueIfMissing)
		{
			if (str.Equals("?"))
			{
				++missingData;
				return new int[] { valueIfMissing };
			}

			List<int> vals = new List<int>();
			foreach (string exp in str.Split(';'))
			{
				vals.Add(xReadInt32(exp, ref missingData));
			}

			if (vals.Count == 0) vals.Add(valueIfMissing);

			return vals.ToArray();
		}
	}
}
