/*
 * Defines the payloads sent through InteractionController's request event. An abstract base
 * exposes an InteractionType, and each subclass sets that type in its constructor and adds its own
 * data. The media request also carries translated labels and a success callback, which receives
 * the picked item's bytes, time, location, kind and file extension.
 */
using Zaldenia.Core.Attributes;
using Zaldenia.Core.BL;
using System;

namespace Zaldenia.Core.Controllers
{
    #region Base
    public abstract class InteractionRequestEventArgs : EventArgs
	{
		/// <summary>
		/// Only subclasses can set the type, so a handler can switch on it before casting.
		/// </summary>
		public InteractionType Type { get; protected set; }
	}
    #endregion

    #region Concretes
    public class RateInteractionRequest : InteractionRequestEventArgs
    {
        public RateInteractionRequest()
        {
            Type = InteractionType.Rate;
        }
    }

    public class MediaInteractionRequestEventArgs : InteractionRequestEventArgs, ViewModels.Contracts.ITranslatable
    {
        public MediaInteractionRequestEventArgs()
        {
            Type = InteractionType.Media;

            // Runs after Type is set and before any object initializer in the caller, so values
            // the caller assigns in an initializer are applied on top.
            Common.Extensions.InternalSetTranslations(this);
        }

		public string Title { get; set; }
		public string Body { get; set; }
		public string [] MimeTypes { get; set; }
		public MediaPickType AllowedTypes { get; set; }
		public bool ShowCancelButton { get; set; }
		public bool UseFrontCamera { get; set; }
		public bool FillSize { get; set; }

        [Translate("Common_InteractionMediaCamera")]
        public string T_Camera { get; set; }

        [Translate("Common_InteractionMediaLibrary")]
        public string T_Library { get; set; }

        [Translate("Common_InteractionMediaService")]
        public string T_Service { get; set; }

        [Translate("Common_Cancel")]
        public string T_Cancel { get; set; }

        /// <summary>
        /// The constructor does not set this, so it stays false unless a caller sets it.
        /// </summary>
        public bool IsAlertSheet { get; set; }
        public Action<MediaInteractionPickedEventArgs> OnSuccess { get; set; }
	}

	public class MediaInteractionPickedEventArgs : EventArgs {
		#region Attributes

		public byte [] Bytes { get; set; }
		public DateTime DateTime { get; set; }
		public Location Location { get; set; }
		public MediaPickType MediaPickType { get; set; }
		public string FileExt { get; set; }

		#endregion
    }
    #endregion
}
