/*
 * Kinds of items a form section can contain. Members are numbered in declaration order, so
 * CreditCardNumberInput is 21, and inserting or reordering members changes these numbers.
 */
namespace Zaldenia.Core
{
    public enum SectionItemType
    {
        Input,
        SecureInput,
        EmailInput,
        PhoneInput,
        NumberInput,
        MultilineInput,
		Date,
		DateTime,
        Checkbox,
        Switch,
        Button,
        Html,
        Spacing,
        Dropdown,
        Text,
        VersionNumber,
        NavigateButton,
		Media,

		Custom,

        Time,

		Language,

		//Creditcard
	    CreditCardNumberInput,
	    CreditCardExpirationDateInput,
	    CreditCardSecurityCodeInput,
	    Gender,
	    Radio,
	    Cell,
	    Image,
	    LinkButton,
	    ComplexText,
	    CheckBoxWithReadMore,
	    EmptyUnderLine,
	    Info,
	    TitleOnTop,
	    Square
	}
}
