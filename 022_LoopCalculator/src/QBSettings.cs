/*
 * Settings wrapper for QBData, reached through one static shared instance.
 */
using Lorletor.Utils.XML;
using Lorletor.Utils;

namespace LoopCalculator
{
	public class QBSettings : AppSettingsBasic<QBData>
	{
		public static QBSettings Settings = new QBSettings();

		public QBSettings()
		{
		}
	}
}
