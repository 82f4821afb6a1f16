/*
 * Holds the user's settings (chosen language, whether the device language is ignored,
 * notification, intro and terms flags) and persists itself by passing this instance to
 * AccountController.Instance.Save. DisplayName returns LanguageCode unchanged.
 */
using System;
using Vissengids.Core.BL.Contracts;
using Vissengids.Core.Controllers;
using Zaldenia.Core.Controllers;

namespace Vissengids.Core.BL
{
    public class Account : BaseEntity, IAccount
    {
        public string LanguageCode { get; set; }
        public bool IgnoreDeviceLanguage { get; set; }
        public string DisplayName { get { return LanguageCode; } }
        public bool NotificationsEnabled { get; set; }
        public DateTime LastUpdate { get; set; }
        public bool HasSeenObservationIntro { get; set; }
        public bool AcceptedTerms { get; set; }
        public bool HasSeenSeaFishIntro { get; set; }

        public void Save()
        {
            AccountController.Instance.Save(this);
        }
    }
}
