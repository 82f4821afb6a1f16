/*
 * Holds shared string keys and storage folder names, plus dialog texts that are read as properties
 * so that each read calls BaseTranslate again and picks up whatever translations are loaded at
 * that moment.
 */
using Zaldenia.Core.Controllers;

namespace Zaldenia.Core.Common
{
	public static class Constants
	{
		public const string NotificationId = "ObjectId";
		public const string NotificationTitle = "ObjectTitle";
		public const string NotificationBody = "ObjectBody";
		public const string NotificationOk = "ObjectOk";

		public const string FormBuilderPropertyChangedName = "Form";
		public const string FileStoragePath = "Files";
		public const string TranslationsStoragePath = "Translations";

		/// <summary>
		/// The call, ok and cancel texts for this dialog and the rate dialog below come from
		/// translation keys rather than fixed strings.
		/// </summary>
		public static string DialogCallTitle => "Dialog_Call_Title".BaseTranslate();
		public static string DialogCallBody => "Dialog_Call_Body".BaseTranslate();
		public static string DialogCallOk => "Dialog_Call_Ok".BaseTranslate();
		public static string DialogCallCancel => "Dialog_Call_Cancel".BaseTranslate();

		public static string DialogRateTitle => "Dialog_Rate_title".BaseTranslate();
		public static string DialogRateBody => "Dialog_Rate_Body".BaseTranslate();
		public static string DialogRateOk => "Dialog_Rate_Ok".BaseTranslate();
		public static string DialogRateCancel => "Dialog_Rate_Cancel".BaseTranslate();
	}
}
