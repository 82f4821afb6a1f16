/*
 * One step of a wizard, with a title, kind, HTML body, image, button and optional form sections.
 * As a list item it shows the title and uses the WizardType member name as its value, for example
 * "Terms".
 */
using System;
using Zaldenia.Core.Commands;
using Zaldenia.Core.FormBuilder;
using System.Collections.Generic;
using Zaldenia.Core.BL.Contracts;

namespace Zaldenia.Core.BL
{
    public class WizardItem : IListItem
    {
        public string Title { get; set; }
        public WizardType Type { get; set; }
        public string Html { get; set; }
        public Uri ImageUri { get; set; }
        public string ButtonText { get; set; }
        public ZaldeniaCommand Command { get; set; }
		public IEnumerable<ISection> Sections { get; set; }

		public string ListDisplayTitle => Title;
	    public string ListValue => Type.ToString();
    }
}
