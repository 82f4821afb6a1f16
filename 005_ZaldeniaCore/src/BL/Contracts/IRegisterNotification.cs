/*
 * Extends INotification with a settable FireDate.
 */
using System;
using Zaldenia.Core.Notification;

namespace Zaldenia.Core.BL.Contracts
{
    public interface IRegisterNotification : INotification
    {
        DateTime FireDate { get; set; }
    }
}
