/// <summary>
/// Defines an answer. Consists of the answer text itself, and a flag whether the answer is correct.
/// </summary>
public class Answer
{
	/// <summary>
	/// The text and correctness can only be set here. The operation type can be set later.
	/// </summary>
	public Answer(string p_Answer, bool p_IsCorrect)
	{
		answerText = p_Answer;
		isCorrect = p_IsCorrect;
	}

	public string answerText
	{
		get;
		private set;
	}

	public bool isCorrect
	{
		get;
		private set;
	}

	public OperationType operationType
	{
		get;
		set;
	}

    public override string ToString()
	{
		// Example output: "12 (True)".
		return answerText + " (" + isCorrect + ")";
	}
}
