/*
 * Stores values of T keyed by panel, loop and address in three nested sorted dictionaries, so each
 * level enumerates in ascending key order. Set and Get create missing panel and loop segments on
 * the way down, TryGet only looks, and Remove prunes any loop or panel segment it leaves empty.
 */
using System.Collections.Generic;

namespace Lorletor.Panels.Common
{
	public class PLADictionary<T>
	{
		public class Panel : SortedDictionary<int, Loop>  // loop segment
		{
		}

		public class Loop : SortedDictionary<int, T>  // address segment
		{
		}

		SortedDictionary<int, Panel> mPanels = new SortedDictionary<int, Panel>();

		public PLADictionary() {}

		public T Get(int panel, int loop, int address)
		{
			Panel p;
			if(!mPanels.TryGetValue(panel, out p))
				mPanels[panel] = p = new Panel();
			Loop l;
			if(!p.TryGetValue(loop, out l))
				p[loop] = l = new Loop();
			// The SortedDictionary indexer throws KeyNotFoundException when the address is absent;
			// TryGet probes without throwing.
			return l[address];
		}

		public bool TryGet(int panel, int loop, int address, out T val)
		{
			val = default(T);
			Panel p;
			if(!mPanels.TryGetValue(panel, out p))
				return false;
			Loop l;
			if(!p.TryGetValue(loop, out l))
				return false;
			return l.TryGetValue(address, out val);
		}

		public void Set(int panel, int loop, int address, T val)
		{
			Panel p;
			if(!mPanels.TryGetValue(panel, out p))
				mPanels[panel] = p = new Panel();
			Loop l;
			if(!p.TryGetValue(loop, out l))
				p[loop] = l = new Loop();
			l[address] = val;
		}

		public void Remove(int panel, int loop, int address)
		{
			Panel p;
			if(!mPanels.TryGetValue(panel, out p))
				return;
			Loop l;
			if(!p.TryGetValue(loop, out l))
				return;
			l.Remove(address);
			if(l.Count == 0)
				p.Remove(loop);
			if(p.Count == 0)
				mPanels.Remove(panel);
		}
	}
}
