/*
 * Keeps a history of signal-strength results for each address index, can echo each new result as a
 * text line to a log file, and can rebuild that history from such a file. Results arrive through
 * AddEntry, which files them under their address index and, when importing, also applies them to
 * the shared hybrid settings. A log opened by SetFile starts with a date line and a time line,
 * which the file reader skips, so Import can read back a log written here. GenerateSet and
 * GetStartEnd turn a stored list into chart points and a time range.
 */
using Lorletor.SI.Config;
using System;
namespace Lorletor.SI.Hybrid
{
    public class RSSIOverTime : IDisposable
    {
        /// <summary>
        /// Keyed by each result's AddressIndex. Each list holds results in the order AddEntry
        /// received them.
        /// </summary>
        private Lorletor.Utils.XML.XDictionary<int,System.Collections.Generic.List<HybridTask.RetrSignalStrength.RESULT>> mResults;
        public Lorletor.Utils.XML.XDictionary<int, System.Collections.Generic.List<HybridTask.RetrSignalStrength.RESULT>> Results
        {
            get
            {
                return mResults;
            }
            set
            {
                mResults = value;
            }
        }
        /// <summary>
        /// Holds the open log writer, or null when nothing is being logged. Only xCleanupFile
        /// closes it.
        /// </summary>
        private System.IO.StreamWriter mWrite;

        private readonly Lorletor.SI.Config.SISettings.HybridSettings mSettings;

        public RSSIOverTime(Lorletor.SI.Config.SISettings.HybridSettings settings)
        {
            mResults = new Utils.XML.XDictionary<int, System.Collections.Generic.List<HybridTask.RetrSignalStrength.RESULT>>();
            mSettings = settings;

        }

        public void Dispose()
        {
            xCleanupFile();
        }

        public void Reset()
        {
            // Also closes any open log, so logging must be turned on again with SetFile after a
            // reset.
            xCleanupFile();
            mResults.Clear();
            // The settings instance is itself the lock, so this RSSI reset is serialized with any
            // other code that locks the same object.
            lock (mSettings)
            {
                mSettings.ResetRSSI();
            }
        }

        public void Import(string filepath)
        {
            // Reset closes the log first, so imported lines are not written back out.
            Reset();

            // The reader is lazy: each line is parsed as AddEntry iterates. A format error is
            // thrown only after every readable line has been added, so results on both sides of a
            // bad line stay stored.
            AddEntry(xsEnumMessagesInFile(filepath), true);
        }

        public void SetFile(string filepath, bool append)
        {
            xCleanupFile();

            // A null path just stops logging.
            if (filepath == null)
                return;

            if (append)
                mWrite = new System.IO.StreamWriter(filepath, true);
            else
                mWrite = new System.IO.StreamWriter(filepath);

            // The header goes only into an empty file, so appending to an existing log adds no
            // second header.
            if (mWrite.BaseStream.Length == 0)
            {
                DateTime dt = DateTime.Now;
                mWrite.WriteLine(dt.ToString("dd/MM/yyyy"));
                // "HH" is the 24-hour clock, so 14:05 and 02:05 are told apart; the reader skips
                // this line.
                mWrite.WriteLine(dt.ToString("HH:mm:ss"));
                mWrite.Flush();
            }
        }

        public void CloseFile()
        {
            xCleanupFile();
        }

        public void AddEntry(System.Collections.Generic.IEnumerable<HybridTask.RetrSignalStrength.RESULT> results, bool import)
        {
            foreach (HybridTask.RetrSignalStrength.RESULT result in results)
            {
                AddEntry(result, import);
            }
        }

        public void AddEntry(HybridTask.RetrSignalStrength.RESULT result, bool import)
        {
            System.Collections.Generic.List<HybridTask.RetrSignalStrength.RESULT> list;
            if (!mResults.TryGetValue(result.AddressIndex, out list))
            {
                list = new System.Collections.Generic.List<HybridTask.RetrSignalStrength.RESULT>();
                mResults[result.AddressIndex] = list;
            }

            // Only imported results are pushed into the settings here.
            if (import)
                result.ApplyToSettings(mSettings);

            if (mWrite != null)
            {
                // A failing write is ignored so that a logging problem cannot keep the result from
                // being stored below.
                try
                {
                    mWrite.WriteLine(result.GenText());
                    mWrite.Flush();
                }
                catch
                {
                }
            }

            list.Add(result);
        }

        public System.Collections.Generic.List<HybridTask.RetrSignalStrength.RESULT> GenerateSet(int addressIndex, DateTime start, DateTime end)
        {
            //start of date given in GUI is assumed to be the beginning of the day, whereas the set is.... if the first entry is 20:00:00 they want the entry to show up when looking at 00:00:00
            //end of date is end of day, but there isnt an entry at end, fine.

            System.Collections.Generic.List<HybridTask.RetrSignalStrength.RESULT> list;
            if (!mResults.TryGetValue(addressIndex, out list))
            {
                return new System.Collections.Generic.List<HybridTask.RetrSignalStrength.RESULT>();
            }


            System.Collections.Generic.List<HybridTask.RetrSignalStrength.RESULT> retRes = new System.Collections.Generic.List<HybridTask.RetrSignalStrength.RESULT>();

            bool before = false, after = false;

            foreach (HybridTask.RetrSignalStrength.RESULT res in list)
            {
                // Stopping at the first entry past end relies on the list being in time order.
                // Later entries are not examined.
                if (res.Time < start)
                {
                    before = true;
                    continue;
                }
                if (res.Time > end)
                {
                    after = true;
                    break;
                }

                // Take entries at 20:00 the day before and at 08:00, with a window starting at
                // 00:00. The 20:00 entry sets before. At 08:00 a point at 00:00 is added that
                // carries the 08:00 RSSI, so the line starts at the window's left edge.
                if (before && retRes.Count == 0)
                {
                    retRes.Add(new HybridTask.RetrSignalStrength.RESULT(start, res.AddressIndex, res.RSSI));
                }

                retRes.Add(res);
            }

            // In the same way, when data continues past end, the last in-window RSSI is carried to
            // end. If nothing fell inside the window, the list stays empty and no edge point is
            // added.
            if ((retRes.Count > 0) & after)
            {
                retRes.Add(new HybridTask.RetrSignalStrength.RESULT(end, retRes[0].AddressIndex, retRes[retRes.Count - 1].RSSI));
            }

            // Gives a lone point a twin one second later, so every non-empty set has at least two
            // points.
            if (retRes.Count == 1)
            {
                //The console didnt like a single entry.
                retRes.Add(new HybridTask.RetrSignalStrength.RESULT(retRes[0].Time.AddSeconds(1), retRes[0].AddressIndex, retRes[0].RSSI));
            }

            return retRes;
        }

        public System.Collections.Generic.List<HybridTask.RetrSignalStrength.RESULT> GenerateSetAll(int addressIndex)
        {
            // MinValue and MaxValue leave before and after false, so no edge points are added.
            // Only the single-entry padding can apply.
            return GenerateSet(addressIndex, DateTime.MinValue, DateTime.MaxValue);
        }

        public void GetStartEnd(int addressIndex, out DateTime start, out DateTime end)
        {
            // These chart limits are the result when the list is missing or empty.
            start = Lorletor.Charting.Chart.LOWEST_TIME;
            end = Lorletor.Charting.Chart.HIGHEST_TIME;

            System.Collections.Generic.List<HybridTask.RetrSignalStrength.RESULT> list;
            if (mResults.TryGetValue(addressIndex, out list) && list.Count > 0)
            {
                bool foundStart = false, foundEnd = false;

                foreach (HybridTask.RetrSignalStrength.RESULT res in list)
                {
                    // The flags make the first entry set both bounds, because the chart-limit
                    // defaults would otherwise win the comparisons.
                    if ((!foundStart) || (res.Time < start))
                    {
                        start = res.Time;
                        foundStart = true;
                    }

                    if ((!foundEnd) || (res.Time > end))
                    {
                        end = res.Time;
                        foundEnd = true;
                    }
                }

                // Clamps both bounds into the chart's range, even when every entry lies outside
                // it.
                if (start < Lorletor.Charting.Chart.LOWEST_TIME)
                    start = Lorletor.Charting.Chart.LOWEST_TIME;
                if (start > Lorletor.Charting.Chart.HIGHEST_TIME)
                    start = Lorletor.Charting.Chart.HIGHEST_TIME;
                if (end < Lorletor.Charting.Chart.LOWEST_TIME)
                    end = Lorletor.Charting.Chart.LOWEST_TIME;
                if (end > Lorletor.Charting.Chart.HIGHEST_TIME)
                    end = Lorletor.Charting.Chart.HIGHEST_TIME;
            }
        }

        private void xCleanupFile()
        {
            // Does nothing when no log is open, so Dispose, Reset, SetFile and CloseFile can call
            // it in any state.
            if (mWrite != null)
            {
                mWrite.Flush();
                mWrite.Close();
                mWrite.Dispose();
                mWrite = null;
            }
        }


        private static System.Collections.Generic.IEnumerable<HybridTask.RetrSignalStrength.RESULT> xsEnumMessagesInFile(string path)
        {
            // FileShare.ReadWrite lets the file be read while a writer still has it open, such as
            // a log opened by SetFile.
            using (System.IO.FileStream fs = new System.IO.FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite))
            {
                using (System.IO.StreamReader file = new System.IO.StreamReader(fs, System.Text.Encoding.ASCII))
                {
                    // Starts at 2 to count the two header lines, so the first data line is
                    // numbered 3 in error messages.
                    long lineNo = 2;
                    file.ReadLine(); //date
                    file.ReadLine(); //time

                    Exception exRet = null;

                    while (true)
                    {
                        //read line and deal with possible error
                        string line = file.ReadLine();
                        if (line == null)
                            break;

                        ++lineNo;

                        // Lines shorter than 33 characters, blank ones included, are skipped
                        // without error.
                        if (line.Length < 33)
                            continue;

                        HybridTask.RetrSignalStrength.RESULT curRes = null;
                        try
                        {
                            curRes = new HybridTask.RetrSignalStrength.RESULT(line);
                        }
                        catch (FormatException ex)
                        {
                            //keep going, but set the earliest one that was thrown.
                            if (exRet == null)
                                exRet = new FormatException(string.Format(Hybrid.Properties.Resources.ErrorInLineNumber, lineNo), ex);
                        }

                        // A line that failed to parse yields nothing and reading moves on to the
                        // next line.
                        if (curRes != null)
                            yield return curRes;
                    }

                    // Only FormatException is held back like this. Any other exception from
                    // reading or from the RESULT constructor ends the enumeration at once.
                    if (exRet != null)
                        throw exRet;
                }
            }
        }
    }
}
