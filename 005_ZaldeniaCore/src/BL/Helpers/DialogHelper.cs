/*
 * Holds the values a dialog needs: style, title, body, an optional async load step with its
 * parameter, left and right commands, and extra data.
 */
using System;
using System.Threading.Tasks;
using Zaldenia.Core.Commands;

namespace Zaldenia.Core.BL.Helpers
{
    public class DialogHelper
    {
        public object DialogStyle { get; set; }
        public string Title { get; set; }
        public string Body { get; set; }

        public Func<Task> Load { get; set; }
        public object Parameter { get; set; }

        public ZaldeniaCommand C_LeftCommand { get; set; }
        public ZaldeniaCommand C_RightCommand { get; set; }

        public object Data{ get; set; }
    }
}
