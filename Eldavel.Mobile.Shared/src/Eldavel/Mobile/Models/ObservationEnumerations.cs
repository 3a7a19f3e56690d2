/*
 * Enumerations for observation input controls and task progress states. Several control names are
 * aliases that share the numeric value of an ID member, so a stored number stands for one control
 * whichever name was used.
 */
namespace Eldavel.Mobile.Models
{
    public enum ObservationControl
    {
        ListID = 1,
        MultiSelectID = 2,
        BooleanID = 3,
        TextID = 4,
        IntegerID = 5,
        NumericRangeID = 6,
        DateID = 7,
        DateTimeID = 8,
        TimeID = 9,
        DateRangeID = 10,
        TimeRangeID = 11,
        DateTimeRangeID = 12,
        NumberStepperWithNone = IntegerID,
        CheckBoxWithRAG = MultiSelectID,
        TextBoxWithNone = TextID,
        /// <summary>
        /// This refers to RadioListID, which is declared below with value 13; C# allows that
        /// forward reference inside an enum.
        /// </summary>
        RadioButtonWithRAG = RadioListID,
        SpinnerWithRAG = ListID,
        SpinerWithNone = BooleanID,
        RadioListID = 13
    }

    public enum TaskStatus
    {
        NotStarted = 0,
        Process = 1,
        Completed = 2,
        CompletedWithNoAccess = 3,
        Receipted = 4
    }
}
