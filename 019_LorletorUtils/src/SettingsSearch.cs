/*
 * Looks up settings objects by ID in the tree under a root settings object. The first lookup
 * builds a case-insensitive dictionary from the root and every sub-setting that implements
 * ISettingsIdentifiable. Later lookups reuse that dictionary until xPartialReset discards it, so
 * settings added after the first lookup are not found before a reset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lorletor.Utils.XML;

namespace Lorletor.Utils
{
	public class SettingsSearch
	{
		public ISettingsIdentifiable Settings { get; }

		public SettingsSearch(ISettingsIdentifiable settings)
		{
			this.Settings = settings;
		}

		/// <summary>
		/// Returns null for a null or unknown id.
		/// </summary>
		public ISettingsIdentifiable FindIdentifiable(String id)
		{
            return xGetValueById<ISettingsIdentifiable>(this.xGetAllIdentifiables, ref this.mSubSettings, id);
        }

        protected IEnumerable<ISettingsIdentifiable> xGetAllIdentifiables()
        {
            // A null root yields no items, so every lookup then returns null.
            if (this.Settings == null)
                yield break;

            yield return this.Settings;
            foreach (ISettingsIdentifiable ident in this.Settings.GetAllSubSettings().OfType<ISettingsIdentifiable>())
            {
                yield return ident;
            }
        }

        protected TValue xGetValueById<TValue>(System.Func<IEnumerable<TValue>> source,
            ref System.Collections.Generic.Dictionary<String, TValue> search, String id)
            where TValue : class, ISettingsIdentifiable
        {
            // When two items share an ID, ignoring case, the one enumerated later replaces the
            // earlier in the dictionary.
            return this.xGetValueByKey(r =>
                { foreach (TValue item in source()) r[item.ID] = item; },
            ref search, id, StringComparer.InvariantCultureIgnoreCase
            );
        }

        /// <summary>
        /// Calls fill only while search is null, so the caller's cache field is built once and
        /// reused by later calls.
        /// </summary>
        protected TValue xGetValueByKey<TKey, TValue>(System.Action<System.Collections.Generic.Dictionary<TKey, TValue>> fill,
            ref System.Collections.Generic.Dictionary<TKey, TValue> search, TKey id, System.Collections.Generic.IEqualityComparer<TKey> comparer)
            where TValue : class
        {
            if (id == null)
                return null;

            if (search == null)
            {
                search = new Dictionary<TKey, TValue>(comparer);
                fill(search);
            }

            TValue value;
            search.TryGetValue(id, out value);
            return value;
        }

        /// <summary>
        /// Same as the overload above but with the default key comparer and without the null-id
        /// check.
        /// </summary>
        protected TValue xGetValueByKey<TKey, TValue>(System.Action<System.Collections.Generic.Dictionary<TKey, TValue>> fill,
            ref System.Collections.Generic.Dictionary<TKey, TValue> search, TKey id)
            where TValue : class
        {
            if (search == null)
            {
                search = new Dictionary<TKey, TValue>();
                fill(search);
            }

            TValue value;
            search.TryGetValue(id, out value);
            return value;
        }

        /// <summary>
        /// Drops the cache so the next FindIdentifiable rebuilds it from the current settings.
        /// </summary>
        protected void xPartialReset()
        {
            this.mSubSettings = null;
        }

        private System.Collections.Generic.Dictionary<String, ISettingsIdentifiable> mSubSettings = null;
	}
}
