/// <summary>
/// Animation state of a character: idle, or reacting to an answer.
/// </summary>
public enum CharacterAnimState
{
	Idle,
	CorrectAnswer,
	WrongAnswer
}
