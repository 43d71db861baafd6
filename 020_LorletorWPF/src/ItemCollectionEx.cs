using System.Windows.Controls;

namespace Lorletor.WPF
{
	public static class ItemCollectionEx
	{
		/// <summary>
		/// Removes the first entry that is the very same object as item (not merely Equals to it).
		/// Returns false when it is not there.
		/// </summary>
		public static bool RemoveByRef( this ItemCollection items, object item )
		{
			for( int i = 0; i < items.Count; i++ )
			{
				if( ReferenceEquals( items[i], item ) )
				{
					items.RemoveAt( i );
					return true;
				}
			}
			return false;
		}
	}
}
