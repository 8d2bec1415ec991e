using UnityEngine;

/// <summary>
/// Defines a multiple choice question. Contains the question and 3 answer options (consists of an answer text and if it is correct).
/// </summary>
public class MultipleChoiceQuestion
{
	// The backing fields for the answers
	private string question;
	/// <summary>
	/// Exactly one of the three answers is marked correct, and its position is in
	/// correctAnswerNumber.
	/// </summary>
	private Answer answer1;
	private Answer answer2;
	private Answer answer3;

	// This is the position in the structure above where the correct answer is stored
	private int correctAnswerNumber;

	// Used for determining whether or not to render the question as a fraction (have a divider)
	private bool m_PrintAsFraction;

	/// <summary>
	/// Create a multiple choice question. Three answers are packed at random for the user to choose from
	/// 
	/// </summary>
	/// <param name="p_Question">The question to display to the user.</param>
	/// <param name="p_CorrectAnswer">The correct answer among wrong answers.</param>
	/// <param name="p_WrongAnswer1">The first wrong answer among wrong answers.</param>
	/// <param name="p_WrongAnswer2">The second wrong answer among wrong answers.</param>
	/// <param name="p_OperationType">The type of operation.</param>
	/// <param name="p_PrintAsFraction">If set to <c>true</c> print as fraction.</param>
	public MultipleChoiceQuestion(string p_Question, string p_CorrectAnswer, string p_WrongAnswer1, string p_WrongAnswer2, OperationType p_OperationType, bool p_PrintAsFraction = false)
	{
		m_PrintAsFraction = p_PrintAsFraction;


		question = p_Question;
		// We want to randomise the position of the correct answer
		int randomNumber = Random.Range(0, 3);
		switch (randomNumber)
		{
			// Each case puts the correct answer in a different slot. The two wrong answers always
			// keep their given order.
			case 0:
				correctAnswerNumber = 1;
				answer1 = new Answer(p_CorrectAnswer, true);
				answer2 = new Answer(p_WrongAnswer1, false);
				answer3 = new Answer(p_WrongAnswer2, false);
				answer1.operationType = p_OperationType;
				answer2.operationType = p_OperationType;
				answer3.operationType = p_OperationType;
				break;
			case 1:
				correctAnswerNumber = 2;
				answer1 = new Answer(p_WrongAnswer1, false);
				answer2 = new Answer(p_CorrectAnswer, true);
				answer3 = new Answer(p_WrongAnswer2, false);
				answer1.operationType = p_OperationType;
				answer2.operationType = p_OperationType;
				answer3.operationType = p_OperationType;
				break;
			case 2:
				correctAnswerNumber = 3;
				answer1 = new Answer(p_WrongAnswer1, false);
				answer2 = new Answer(p_WrongAnswer2, false);
				answer3 = new Answer(p_CorrectAnswer, true);
				answer1.operationType = p_OperationType;
				answer2.operationType = p_OperationType;
				answer3.operationType = p_OperationType;
				break;
			default:
				// Not reached, since the range is 0 to 2. If it were, the answers would stay null.
				Debug.LogError("MultipleChoiceQuestion() error");
				break;
		}
	}

	public bool PrintAsFraction
	{
		get { return m_PrintAsFraction; }
	}

	public string GetQuestion()
	{
		return question;
	}

	public Answer GetAnswer1()
	{
		return answer1;
	}

	public Answer GetAnswer2()
	{
		return answer2;
	}

	public Answer GetAnswer3()
	{
		return answer3;
	}

	public override string ToString()
	{
		string rightAnswer = string.Empty;
		string wrongAnswers = string.Empty;
		// The switch reads the slot recorded in the constructor, so the correct answer is reported
		// whatever its position.
		switch (correctAnswerNumber)
		{
			case 1:
				rightAnswer = answer1.answerText;
				wrongAnswers = answer2.answerText + ", " + answer3.answerText;
				break;
			case 2:
				rightAnswer = answer2.answerText;
				wrongAnswers = answer1.answerText + ", " + answer3.answerText;
				break;
			case 3:
				rightAnswer = answer3.answerText;
				wrongAnswers = answer1.answerText + ", " + answer2.answerText;
				break;
		}

		return question + ", correct answer " + rightAnswer + ", wrong answers " + wrongAnswers;
	}

	/**
		 * Used when the debug question generator generates a ton of questions.
		 */
	public string ToCSVString()
	{
		string rightAnswer = string.Empty;
		string wrongAnswers = string.Empty;
		switch (correctAnswerNumber)
		{
			case 1:
				rightAnswer = answer1.answerText;
				wrongAnswers = answer2.answerText + "," + answer3.answerText;
				break;
			case 2:
				rightAnswer = answer2.answerText;
				wrongAnswers = answer1.answerText + "," + answer3.answerText;
				break;
			case 3:
				rightAnswer = answer3.answerText;
				wrongAnswers = answer1.answerText + "," + answer2.answerText;
				break;
		}
		// Gives the row question, correct, wrong1, wrong2, in that order. Commas inside any text
		// would shift the columns.
		return question + "," + rightAnswer + "," + wrongAnswers;
	}

	/**
		 * Compares two Multiple Choice Questions (MCQ).
		 */
	public override bool Equals(object obj)
	{
		return this == obj as MultipleChoiceQuestion;
	}

	public override int GetHashCode()
	{
		return question == null ? 0 : question.GetHashCode();
	}

	public static bool operator ==(MultipleChoiceQuestion p_left, MultipleChoiceQuestion p_right)
	{
		if (object.ReferenceEquals(p_left, p_right))
		{
			return true;
		}

		if ((object)p_left == null || (object)p_right == null)
		{
			return false;
		}

		// Two different questions count as equal when their question text matches, even if their
		// answers differ.
		return p_left.question == p_right.question;
	}

	public static bool operator !=(MultipleChoiceQuestion p_left, MultipleChoiceQuestion p_right)
	{
		return !(p_left == p_right);
	}
}
