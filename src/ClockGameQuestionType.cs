/// <summary>
/// Question types of the clock game; the first two are the ones drawn at random.
/// </summary>
public enum ClockGameQuestionType
{
	ClockFaceToDigital,
	DigitalToClockFace,
	AnswerByClockFace,
	AnswerInHoursAndMinutes,
	AnswerByDigitalClock,
	NoQuestion
}
