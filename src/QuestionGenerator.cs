using UnityEngine;
using System.Collections.Generic;
using System.Reflection;

public class QuestionGenerator : MonoBehaviour
{
	internal static QuestionGenerator Instance;
	
	/// <summary>
	/// Game names indexed by table number; GenerateQuestionInternal compares a row's first cell
	/// with the entry at p_questionTableNumber.
	/// </summary>
	public List<string> ConfigurationGames = new List<string>();
	public List<int> ConfigurationColumns = new List<int>();
	/// <summary>
	/// Table rows read by the table route: cell 0 is the game name, cell 1 holds level tags such as
	/// "#3#", cell 2 names the generator method suffix, and cells from 3 onward become its
	/// arguments.
	/// </summary>
	public List<TableRow> Configuration = new List<TableRow>();
	
	public List<string> TestResults = new List<string>();
	
	/// <summary>
	/// Questions returned so far, keyed by their question text; used to reject repeats and, when
	/// generation yields null, as the pool a stand-by question is drawn from.
	/// </summary>
	private Dictionary<string, MultipleChoiceQuestion> previousQuestions = new Dictionary<string, MultipleChoiceQuestion>();
	/// <summary>
	/// Text of the most recently returned question; the repeat-breaking rule in
	/// GenerateQuestionInternal accepts an old question only if it differs from this one.
	/// </summary>
	private string previousQuestion = string.Empty;
	
	/// <summary>
	/// Row picked in the current loop pass; the Type1 generators read its rowIndex for logs and the
	/// divide generator reads its cell 9 directly.
	/// </summary>
	private TableRow questionParams;
	
	/// <summary>
	/// Level and table of the current request, stored before each reflective call so
	/// GenerateQuestion_Type2 and GenerateQuestion_Type3 can choose or check the operation by table
	/// number.
	/// </summary>
	private int levelNumber = 1;
	private int questionTableNumber = 0;
	
	/// <summary>
	/// Shared retry counter, reset at the start of each GenerateQuestionInternal call and
	/// incremented by GenerateQuestion_Generic and the legacy generators, so their limits of 10000
	/// and 1000 count all picks made during that one call, not just the current generator call.
	/// </summary>
	private int tryCount = 0;
	
	/// <summary>
	/// Attempt limit for the data-route generators and for GenerateWrongAnswersForUnitConversion;
	/// each attempt draws one full set of numbers.
	/// </summary>
	[SerializeField]
	private int m_MaxGenerationAttempts = 50;

	/// <summary>
	/// Generators for the data route return false on failure and write the finished question
	/// through the ref parameter only on success.
	/// </summary>
	private delegate bool QuestionGeneratorDelegate( QuestionDefinition p_QuestionDefinition, ref MultipleChoiceQuestion p_Question );
	
	/// <summary>
	/// Resource name, relative to a Questions folder under Resources, that GetQuestionDataForLevel
	/// loads; when it is null or empty a fixed fallback name is used instead.
	/// </summary>
	[SerializeField]
	private string m_TestDataFileName;
	
	public QuestionGenerator()
	{
	}

	// Function to reset all the necessary variables of question generator
	public void ResetGenerator() {
		// clear dictionary of used questions
		this.previousQuestions = new Dictionary<string, MultipleChoiceQuestion>();
		// clear previous question string
		this.previousQuestion = string.Empty;
		// clear current question params
		this.questionParams = null;
		// reset current level to 1
		this.levelNumber = 1;
		// reset current question table to 0
		this.questionTableNumber = 0;
	}
	
	/// <summary>
	/// Public entry point for the table route; p_questionTableNumber indexes ConfigurationGames and
	/// p_levelNumber selects rows whose level cell carries the matching tag.
	/// </summary>
	public MultipleChoiceQuestion GenerateQuestion( int p_levelNumber, int p_questionTableNumber )
	{
		return this.GenerateQuestionInternal( p_levelNumber, p_questionTableNumber );
	}
	
	/// <summary>
	/// Picks a row, calls its generator and repeats until the question text is new or a break rule
	/// fires, then records the result; when the result is null it returns a random earlier question
	/// instead, or null if the history is empty.
	/// </summary>
	private MultipleChoiceQuestion GenerateQuestionInternal( int p_levelNumber, int p_questionTableNumber )
	{
		// get possible question parameters
		string levelString = "#" + p_levelNumber.ToString() + "#";
		// A row matches when its game cell equals the requested game and its level cell contains
		// "#n#"; the hashes keep levels apart, so for level 1 the tag "#1#" matches "#1##2#" but
		// not "#10#".
		List<TableRow> questionsOnLevel = this.Configuration.FindAll( delegate( TableRow item ) {
			return ( item.rowCells[ 0 ] == ConfigurationGames[ p_questionTableNumber ] && item.rowCells[ 1 ].Contains( levelString ) );
		} );

		// Fallback when no row is tagged for the level: any row of the same game whose level cell
		// passes ValidLevels, and if there is still none, every row in Configuration regardless of
		// game.
		if( questionsOnLevel.Count == 0 )
		{
			// no question defined for level, should NEVER end up here if data is correct!
			Debug.LogError( "Failed to get question for level: " + p_levelNumber + ", " + p_questionTableNumber );
			questionsOnLevel = this.Configuration.FindAll( delegate( TableRow item ) {
				return ( item.rowCells[ 0 ] == ConfigurationGames[ p_questionTableNumber ] && ValidLevels( item.rowCells[ 1 ] ) );
			} );
			if( questionsOnLevel.Count == 0 )
				questionsOnLevel.AddRange( this.Configuration );
		}
		
		// loopCount counts picks in this call and drives the break rules below; tryCount is reset
		// here so each call starts with a fresh budget for the generators.
		int loopCount = 0;
		this.tryCount = 0;
		MultipleChoiceQuestion currentQuestion = null;
		
		do
		{
			// get random question from question parameters
			int randomIndex = Random.Range( 0, questionsOnLevel.Count );
			// Random.Range with int arguments excludes the upper bound, so every index in the list
			// can be chosen.
			this.questionParams = questionsOnLevel[ randomIndex ];
			
			// NEW!
			bool isOmaMalliLine = this.questionParams.rowCells[ 2 ].EndsWith( "Type2" ) || this.questionParams.rowCells[ 2 ].EndsWith( "Type3" );
			// Type2 and Type3 rows carry fixed question text, so a picked one is removed to keep
			// later passes in this call from picking the same text again; the last remaining row
			// is kept so the list never becomes empty.
			if( isOmaMalliLine && questionsOnLevel.Count > 1 )
				questionsOnLevel.RemoveAt( randomIndex );
			
			// Looks up the generator by name among public and non-public instance methods, so a
			// cell value "Plus" resolves to GenerateQuestion_Plus.
			MethodInfo method = this.GetType().GetMethod( "GenerateQuestion_" + this.questionParams.rowCells[ 2 ], BindingFlags.InvokeMethod | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance );
			// A name ending in "_Type1" with no dedicated method falls back to the shared
			// GenerateQuestion_Type1; "Divide_Type1" still finds its own
			// GenerateQuestion_Divide_Type1.
			if( method == null && this.questionParams.rowCells[ 2 ].EndsWith( "_Type1" ) )
				method = this.GetType().GetMethod( "GenerateQuestion_Type1", BindingFlags.InvokeMethod | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance );
			// An unknown method name ends the whole call with null at once, without trying another
			// row and without falling back to the history.
			if( method == null )
			{
				Debug.LogError( "Failed to find method: GenerateQuestion_" + this.questionParams.rowCells[ 2 ] );
				return null;
			}
			List<object> parameters = new List<object>();
			// MethodInfo.Invoke needs one argument for every declared parameter, optional ones
			// included, so the row must fill that many cells; e.g. "Plus_Type1" resolves to
			// GenerateQuestion_Type1 with 11 parameters, so the prefix "Plus" is passed first
			// followed by cells 3 to 12 as the other 10.
			int methodParameters = this.questionParams.rowCells[ 2 ].EndsWith( "_Type1" ) ? method.GetParameters().Length - 1 : method.GetParameters().Length;
			// The "_Type1" suffix is stripped and the remaining prefix, such as "Minus" or
			// "EitherPlusMinus", becomes the first argument, which the Type1 generators read as
			// the operation name.
			if( this.questionParams.rowCells[ 2 ].EndsWith( "_Type1" ) )
				parameters.Add( this.questionParams.rowCells[ 2 ].Substring( 0, this.questionParams.rowCells[ 2 ].Length - "_Type1".Length ) );

			if( isOmaMalliLine )
			{
				// Type2 and Type3 generators take strings, so the cells are passed trimmed, with a
				// null cell turned into an empty string.
				for( var i = 0; i < methodParameters; i++ )
					parameters.Add( (this.questionParams.rowCells[ 3 + i ] ?? string.Empty).Trim() );
			}
			else
			{
				// Numeric generators take ints: a null or blank cell stays -1, which the
				// generators read as "not set"; a non-numeric cell is logged and passed as 0,
				// because int.TryParse writes 0 to its out value when it fails.
				for( var i = 0; i < methodParameters; i++ )
				{
					int cellValue = -1;
					if( !string.IsNullOrEmpty( this.questionParams.rowCells[ 3 + i ] ) &&
					    this.questionParams.rowCells[ 3 + i ].Trim() != string.Empty &&
						int.TryParse( this.questionParams.rowCells[ 3 + i ], out cellValue ) == false )
					{
						UnityEngine.Debug.Log("QuestionGenerator: skipping value: " + this.questionParams.rowCells[ 3 + i ] + ", on row: " + this.questionParams.rowIndex );
					}
					parameters.Add( cellValue );
				}
			}
			
			// Stored before the call because the Type2 and Type3 generators read these fields
			// rather than taking them as arguments.
			this.levelNumber = p_levelNumber;
			this.questionTableNumber = p_questionTableNumber;
			
			// get question from suitable generation method and question parameters
			currentQuestion = method.Invoke( this, parameters.ToArray() ) as MultipleChoiceQuestion;
			
			// ready, unless current question has already been asked
			loopCount++;
			// A null result already ends the do-while through its condition; this branch only adds
			// a warning when it happens after more than 50 picks.
			if( currentQuestion == null )
			{
				if( loopCount > 50 )
				{
					Debug.LogWarning( "QuestionGenerator: returning null question: table row: " + this.questionParams.rowIndex + ", level: " + this.levelNumber );
					break;
				}
			}
			else
			{
				// After 50 picks a question already in the history is accepted if it is not the
				// one just returned; after 500 picks even that one is accepted, which bounds the
				// loop when a row can produce only one text.
				if( loopCount > 50 && this.previousQuestion != currentQuestion.GetQuestion() )
				{
					// if we're stuck, break loop
					Debug.LogWarning( "QuestionGenerator: returning same questions as before: " + currentQuestion.GetQuestion() + ", table row: " + this.questionParams.rowIndex + ", level: " + this.levelNumber );
					break;
				}
				else if(  loopCount > 500 )
				{
					// if we're really stuck, break loop
					Debug.LogWarning( "QuestionGenerator: returning same questions as before: " + currentQuestion.GetQuestion() + ", table row: " + this.questionParams.rowIndex + ", level: " + this.levelNumber );
					break;
				}
			}
			
		} while( currentQuestion != null && this.previousQuestions.ContainsKey( currentQuestion.GetQuestion() ) );
		
		// Records the accepted question so later calls reject it as a repeat, and so it can serve
		// as a stand-by when generation fails.
		if( currentQuestion != null )
		{
			// ready!
			this.previousQuestions[ currentQuestion.GetQuestion() ] = currentQuestion;
			this.previousQuestion = currentQuestion.GetQuestion();
		}
		else
		{
			// use one of previous questions
			Debug.LogError( "QuestionGenerator: failed to generate question for row: " + this.questionParams.rowIndex + ", level: " + p_levelNumber );
			// Picks a random history entry by counting through the dictionary; with an empty
			// history the foreach runs zero times and null is returned.
			int randomIndex = Random.Range( 0, this.previousQuestions.Count );
			int index = 0;
			foreach( KeyValuePair<string, MultipleChoiceQuestion> q in this.previousQuestions )
			{
				// Post-increment compares the position before advancing it, so entry 0 matches
				// randomIndex 0; the loop still runs over every entry after the match.
				if( randomIndex == index++ )
					currentQuestion = q.Value;
			}
			if( currentQuestion != null )
			{
				this.previousQuestion = currentQuestion.GetQuestion();
			}
		}
		
		// ready!
		return currentQuestion;
	}
	
	/// <summary>
	/// Builds a question from text cells of the row (question, correct answer, two wrong answers)
	/// and takes the operation type from the current table number; the subtype argument is not used
	/// in building the question.
	/// </summary>
	private MultipleChoiceQuestion GenerateQuestion_Type2( string subtype, string question, string answer, string wrong1, string wrong2 )
	{
		OperationType defaultType = OperationType.Plus;
		// Tables 4 to 7 are multiplication, division, fractions and equations. Any other table
		// stays Plus and is logged.
		OperationType operationType = this.questionTableNumber == 4 ? OperationType.Multiply :
									  this.questionTableNumber == 5 ? OperationType.Divide :
									  this.questionTableNumber == 6 ? OperationType.Fraction :
									  this.questionTableNumber == 7 ? OperationType.Equation :
									  defaultType;
		if( operationType == defaultType )
			Debug.LogError( "QuestionGenerator: Using Type2 function in wrong table! " + this.questionTableNumber + ", " + this.levelNumber );
		return new MultipleChoiceQuestion( question, answer, wrong1, wrong2, operationType );
	}
	
	/// <summary>
	/// Derives the operation from the question text: a question with both '+' and '-', e.g. "12 + 5
	/// - 3", becomes MultiOperator, one with only '-' becomes Minus, and anything else becomes
	/// Plus; only table 3 is expected to call it, and any other table is logged.
	/// </summary>
	private MultipleChoiceQuestion GenerateQuestion_Type3( string subtype, string question, string answer, string wrong1, string wrong2 )
	{
		OperationType operationType = question.Contains( "+" ) && question.Contains( "-" ) ? OperationType.MultiOperator :
									  question.Contains( "-" ) ? OperationType.Minus :
									  OperationType.Plus;
		if( this.questionTableNumber != 3 )
			Debug.LogError( "QuestionGenerator: Using Type3 function in wrong table! " + this.questionTableNumber + ", " + this.levelNumber );
		
		Debug.Log( "GenerateQuestion_Type3 subtype " + subtype + " question " + question + " answer " + answer + " wrong1 " + wrong1 + " wrong2 " + wrong2 );
		
		return new MultipleChoiceQuestion( question, answer, wrong1, wrong2, operationType );
	}
	
	/// <summary>
	/// Shared numeric generator for "_Type1" rows; p_operationType is the cell prefix, either
	/// "EitherPlusMinus" or an OperationType name that Enum.Parse matches case-sensitively. A Minus
	/// question takes its first-number maximum from p_maxNumber1Minus, while every other type takes
	/// it from p_maxNumber1Plus.
	/// </summary>
	private MultipleChoiceQuestion GenerateQuestion_Type1( string p_operationType, int p_minNumber1, int p_maxNumber1Plus, int p_maxNumber1Minus, int p_step1, int p_minNumber2, int p_maxNumber2, int p_step2, int p_minResult = -1, int p_maxResult = -1, int p_minWrongDiff = -1 )
	{
		// Either operation is chosen by a coin toss; the minus branch uses p_maxNumber1Minus when
		// it is set and falls back to the plus maximum when the cell was blank (-1).
		if( p_operationType == "EitherPlusMinus" )
		{
			// some garbage generator code requires this one to be split back to plus and minus
			if( Random.Range( 0, 2 ) == 0 )
				return this.GenerateQuestion_Generic( p_minNumber1, p_maxNumber1Plus, p_minNumber2, p_maxNumber2, p_minResult, p_maxResult, p_step1, p_step2, OperationType.Plus, -1, -1, p_minWrongDiff );
			else
				return this.GenerateQuestion_Generic( p_minNumber1, p_maxNumber1Minus != -1 ? p_maxNumber1Minus : p_maxNumber1Plus, p_minNumber2, p_maxNumber2, p_minResult, p_maxResult, p_step1, p_step2, OperationType.Minus, -1, -1, p_minWrongDiff );
		}
		OperationType operationType = (OperationType)System.Enum.Parse( typeof(OperationType), p_operationType);
		
		// checking, that we don't get bad parameters
		if( p_operationType == "Minus" && p_maxNumber1Plus != -1 && p_maxNumber1Minus != p_maxNumber1Plus )
		{
			Debug.LogError( "Fuck you! Don't give '1st max plus' value for minus operation. Row: " + this.questionParams.rowIndex + ", " + p_maxNumber1Plus );
		}
		return this.GenerateQuestion_Generic( p_minNumber1, p_operationType == "Minus" ? p_maxNumber1Minus : p_maxNumber1Plus, p_minNumber2, p_maxNumber2, p_minResult, p_maxResult, p_step1, p_step2, operationType, -1, -1, p_minWrongDiff );
	}
	
	/// <summary>
	/// Division variant of the Type1 generator; cell 9 of the row is the cell that also feeds
	/// p_step2, so the text "1/10" there fails int parsing, reaches p_step2 as 0, and selects the
	/// special branch below.
	/// </summary>
	private MultipleChoiceQuestion GenerateQuestion_Divide_Type1( string p_operationType, int p_minNumber1, int p_maxNumber1, int p_notUsed, int p_step1, int p_minNumber2, int p_maxNumber2, int p_step2, int p_minResult = -1, int p_maxResult = -1, int p_minWrongDiff = -1 )
	{
		// Special case: the divisor is drawn with a step of 1 or 10 by coin toss, and the result
		// is kept only when the divisor size matches that step.
		if( this.questionParams.rowCells[ 9 ] == "1/10" )
		{
			// jakolasku, jossa jakaja on 1 tai 10 & tulos laskulle oikein -mäppi
			
			// NOT OPTIMAL, will be thrown if statement fails
			Debug.Log( "QuestionGenerator: generating special question: " + this.questionParams.rowIndex + ", " + this.levelNumber );
			MultipleChoiceQuestion ret = null;
			while( true )
			{
				int divisor = Random.Range( 0, 2 ) == 0 ? 1 : 10;
				// The chosen step goes in as the second number's step; because
				// GenerateQuestion_Generic swaps the ranges for Divide, it sets the divisor step,
				// while the dividend is still drawn as a multiple of the divisor.
				ret = this.GenerateQuestion_Generic( p_minNumber1, p_maxNumber1, p_minNumber2, p_maxNumber2, p_minResult, p_maxResult, p_step1, divisor, OperationType.Divide, -1, -1, p_minWrongDiff );
				// sure this could be optimized but I think it's rare enough combination to not bother
				string[] questionParts = ret.GetQuestion().Split( new char[]{ ' ', '+', '-', '/', '*' }, System.StringSplitOptions.RemoveEmptyEntries );
				// questionParts[1] is the divisor as written in the question. The loop ends only when a
				// divisor of 10 or less came from step 1, or a larger one from step 10. It has no
				// retry limit.
				if( (int.Parse( questionParts[1] ) <= 10 ? divisor == 1 : divisor == 10 ) )
					break;
			}
			// Only the special branch is reached here; the ordinary branch below passes the row's
			// steps through unchanged.
			return ret;
		}
		else
			return this.GenerateQuestion_Generic( p_minNumber1, p_maxNumber1, p_minNumber2, p_maxNumber2, p_minResult, p_maxResult, p_step1, p_step2, OperationType.Divide, -1, -1, p_minWrongDiff );
	}	
	
	/// <summary>
	/// Coin toss between Plus with the plus range and Minus with the minus range; the second range
	/// is passed as -1, so GenerateQuestion_Generic reuses the same range for both numbers.
	/// </summary>
	private MultipleChoiceQuestion GenerateQuestion_EitherPlusMinusOld( int p_minPlusNumber1, int p_maxPlusNumber1, int p_minMinusNumber1, int p_maxMinusNumber1, int p_minResult = -1, int p_maxResult = -1 )
	{
		if( Random.Range( 0, 2 ) == 0 )
			return this.GenerateQuestion_Generic( p_minPlusNumber1, p_maxPlusNumber1, -1, -1, p_minResult, p_maxResult, -1, -1, OperationType.Plus );
		else
			return this.GenerateQuestion_Generic( p_minMinusNumber1, p_maxMinusNumber1, -1, -1, p_minResult, p_maxResult, -1, -1, OperationType.Minus );
	}
	/// <summary>
	/// Thin wrapper over GenerateQuestion_Generic with default steps of 1 and no third number;
	/// GenerateQuestion_Minus below does the same for subtraction.
	/// </summary>
	private MultipleChoiceQuestion GenerateQuestion_Plus( int p_minNumber1, int p_maxNumber1, int p_minNumber2 = -1, int p_maxNumber2 = -1, int p_minResult = -1, int p_maxResult = -1 )
	{
		return this.GenerateQuestion_Generic( p_minNumber1, p_maxNumber1, p_minNumber2, p_maxNumber2, p_minResult, p_maxResult, -1, -1, OperationType.Plus );
	}
	
	private MultipleChoiceQuestion GenerateQuestion_Minus( int p_minNumber1, int p_maxNumber1, int p_minNumber2 = -1, int p_maxNumber2 = -1, int p_minResult = -1, int p_maxResult = -1 )
	{
		return this.GenerateQuestion_Generic( p_minNumber1, p_maxNumber1, p_minNumber2, p_maxNumber2, p_minResult, p_maxResult, -1, -1, OperationType.Minus );
	}
	
	/// <summary>
	/// Core numeric generator: draws two operands from their ranges and steps, combines them, and
	/// redraws until the result lies within the min and max limits, then builds two distinct wrong
	/// answers the same way. A parameter value of -1 means unset: a missing second range copies the
	/// first, and a missing result limit is not checked. Returns null once the shared tryCount
	/// passes 10000.
	/// </summary>
	private MultipleChoiceQuestion GenerateQuestion_Generic( int p_minNumber1, int p_maxNumber1, int p_minNumber2 = -1, int p_maxNumber2 = -1, int p_minResult = -1, int p_maxResult = -1, int p_step1 = -1, int p_step2 = -1, OperationType p_type = OperationType.Plus, int p_minNumber3 = -1, int p_maxNumber3 = -3, int p_minWrongDiff = -1 )
	{
		int number1 = 0, number2 = 0, number3 = 0;
		int minNumber1, maxNumber1, minNumber2, maxNumber2, minNumber3, maxNumber3;
		int step1, step2, step3, rightAnswer = 0;
		// For Plus only, a coin toss decides which range supplies the left operand: the keep
		// branch puts the caller's second range on the left and the swap branch puts the first.
		// For every other type the swap branch runs, so the caller's first range is always the
		// left operand, e.g. the dividend or the minuend.
		if( p_type == OperationType.Plus && Random.Range( 0, 2 ) == 0 )
		{
			// randomly spin numbers, please, don't ask why
			minNumber1 = p_minNumber1;
			maxNumber1 = p_maxNumber1;
			minNumber2 = p_minNumber2 != -1 ? p_minNumber2 : p_minNumber1;
			maxNumber2 = p_maxNumber2 != -1 ? p_maxNumber2 : p_maxNumber1;
			minNumber3 = p_minNumber3;
			maxNumber3 = p_maxNumber3;
			step1 = p_step1 != -1 ? p_step1 : 1;
			step2 = p_step2 != -1 ? p_step2 : 1;
			step3 = 1;
		}
		else
		{
			minNumber2 = p_minNumber1;
			maxNumber2 = p_maxNumber1;
			minNumber1 = p_minNumber2 != -1 ? p_minNumber2 : p_minNumber1;
			maxNumber1 = p_maxNumber2 != -1 ? p_maxNumber2 : p_maxNumber1;
			minNumber3 = p_minNumber3;
			maxNumber3 = p_maxNumber3;
			step2 = p_step1 != -1 ? p_step1 : 1;
			step1 = p_step2 != -1 ? p_step2 : 1;
			step3 = 1;
		}
		
		
		bool bAnswer = false;
		
		// The inner loop redraws until the result is not above p_maxResult and the outer loop
		// redraws until it is not below p_minResult; both count against the shared tryCount.
		while( !bAnswer )
		{
			// right answer is allways first!
			bool numbersOk = false;
			while( !numbersOk )
			{
				number2 = GetRandom( minNumber1, maxNumber1, step1 );
				// For Divide the dividend is drawn as a multiple of the divisor just drawn, so the
				// right answer is an exact quotient; e.g. divisor 4 and range 10..30 give 12, 16,
				// 20, 24 or 28.
				number1 = GetRandom( minNumber2, maxNumber2, step2, p_type == OperationType.Divide ? number2 : -1 );
				number3 = GetRandom( minNumber3, maxNumber3, step3 );
				// When p_minNumber3 is -1 a third number is still drawn, but Combine ignores it
				// and the question text below leaves it out.
				rightAnswer = Combine( number1, number2, number3, p_type, p_minNumber3 != -1 );
				if( this.tryCount++ > 10000 )
				{
					Debug.LogError( "QuestionGenerator: Failed1 with numbers: " + number1 + ", " + number2 + ", " + number3 + ", " + rightAnswer );
					return null;
				}
				numbersOk = !( p_maxResult != -1 && rightAnswer > p_maxResult );
			}
			bAnswer = !( p_minResult != -1 && rightAnswer < p_minResult );
		}
		// Any type that is not Multiply, Divide or Plus is written with " - ".
		string question = number1.ToString() + ( p_type == OperationType.Multiply ? " * " + number2 : p_type == OperationType.Divide ? " / " + number2 : p_type == OperationType.Plus ? " + " + number2 : " - " + number2 ) + ( p_minNumber3 == -1 ? string.Empty : ( p_type == OperationType.Multiply ? " * " + number3 : p_type == OperationType.Divide ? " / " + number3 : p_type == OperationType.Plus ? " + " + number3 : " - " + number3 ) );
		
		// get first wrong answer
		bAnswer = false;
		int wrong1 = 0;
		while( !bAnswer )
		{
			// first wrong answer
			bool numbersOk = false;
			while( !numbersOk )
			{
				// A wrong answer is the result of another random problem drawn from the same
				// ranges, so it looks plausible; for Divide the dividend is a multiple of one
				// random divisor but is divided by another, so that quotient comes from truncating
				// integer division.
				wrong1 = Combine( GetRandom( minNumber2, maxNumber2, step2, p_type == OperationType.Divide ? GetRandom( minNumber1, maxNumber1, step1 ) : -1 ), GetRandom( minNumber1, maxNumber1, step1 ), GetRandom( minNumber3, maxNumber3, step3 ), p_type, p_minNumber3 != -1 );
				if( this.tryCount++ > 10000 )
				{
					Debug.LogError( "QuestionGenerator: Failed2 with numbers: " + number1 + ", " + number2 + ", " + number3 + ", " + rightAnswer + ", " + wrong1 );
					return null;
				}
				// Rejects a value equal to the right answer or above the maximum; the
				// minimum-distance rule applies only while the shared tryCount is below 500, and
				// after that any distinct value passes.
				numbersOk = wrong1 == rightAnswer ? false : ( !( p_minWrongDiff != -1 && this.tryCount < 500 && Mathf.Abs( wrong1 - rightAnswer ) < p_minWrongDiff ) && !( p_maxResult != -1 && wrong1 > p_maxResult ) );
			}
			bAnswer = !( p_minResult != -1 && wrong1 < p_minResult );
		}
		
		// get second wrong answer
		bAnswer = false;
		int wrong2 = 0;
		while( !bAnswer )
		{
			// second wrong answer
			bool numbersOk = false;
			while( !numbersOk )
			{
				wrong2 = Combine( GetRandom( minNumber2, maxNumber2, step2, p_type == OperationType.Divide ? GetRandom( minNumber1, maxNumber1, step1 ) : -1 ), GetRandom( minNumber1, maxNumber1, step1 ), GetRandom( minNumber3, maxNumber3, step3 ), p_type, p_minNumber3 != -1 );
				if( this.tryCount++ > 10000 )
				{
					Debug.LogError( "QuestionGenerator: Failed3 with numbers: " + number1 + ", " + number2 + ", " + number3 + ", " + rightAnswer + ", " + wrong1 + ", " + wrong2 );
					return null;
				}
				// As for the first wrong answer, with the added rule that the second must also
				// differ from the first.
				numbersOk = wrong2 == rightAnswer || wrong1 == wrong2 ? false : ( !( p_minWrongDiff != -1 && this.tryCount < 500 && Mathf.Abs( wrong2 - rightAnswer ) < p_minWrongDiff ) && !( p_maxResult != -1 && wrong2 > p_maxResult ) );
			}
			bAnswer = !( p_minResult != -1 && wrong2 < p_minResult );
		}
		
		// check min wrong difference
		if( p_type == OperationType.Divide && p_minWrongDiff != -1 )
		{
			if( Mathf.Abs( wrong1 - rightAnswer ) < p_minWrongDiff )
				wrong1 = rightAnswer + ( ( wrong1 < rightAnswer && rightAnswer - p_minWrongDiff >= 1 ) ? -p_minWrongDiff : p_minWrongDiff );
			if( Mathf.Abs( wrong2 - rightAnswer ) < p_minWrongDiff )
			{
				// Also avoids landing on wrong1; e.g. right 6, gap 3, wrong1 already 9 and wrong2
				// 7 gives 9, which equals wrong1, so the next line moves it to 10.
				wrong2 = rightAnswer + ( ( wrong2 < rightAnswer && rightAnswer - p_minWrongDiff >= 1 && ( rightAnswer - p_minWrongDiff ) != wrong1 ) ? -p_minWrongDiff : p_minWrongDiff );
				if( wrong2 == wrong1 && wrong2 + 1 != rightAnswer )
					wrong2 = wrong1 + 1;
			}
		}
		
		// success!
		return new MultipleChoiceQuestion( question, rightAnswer.ToString(), wrong1.ToString(), wrong2.ToString(), p_type );
	}
	
	// legacy functions remain here, for now
	private MultipleChoiceQuestion GenerateQuestion_PlusPlus( int p_minNumber, int p_maxNumber )
	{
		// Sum of three numbers from one inclusive range; wrong answers are drawn from min+1 up to
		// three times max, e.g. 2..15 for the range 1..5, and redrawn until they differ from the
		// right answer and from each other.
		int number1, number2, number3;
		string question;
		int rightAnswer, wrongAnswer1, wrongAnswer2;
		OperationType type = OperationType.Plus;
		
		number1 = Random.Range( p_minNumber, p_maxNumber + 1 );
		number2 = Random.Range( p_minNumber, p_maxNumber + 1 );
		number3 = Random.Range( p_minNumber, p_maxNumber + 1 );
		question = number1.ToString() + " + " + number2.ToString() + " + " + number3.ToString();
		rightAnswer = number1 + number2 + number3;
		
		do
		{
			wrongAnswer1 = Random.Range( p_minNumber + 1, p_maxNumber + p_maxNumber + p_maxNumber + 1 );
			// Shares tryCount with the rest of the call, so fewer than 1000 tries may remain here
			// when earlier picks used some.
			if( this.tryCount++ > 1000 )
				return null;
		}
		while( wrongAnswer1 == rightAnswer );
		
		do
		{
			wrongAnswer2 = Random.Range( p_minNumber + 1, p_maxNumber + p_maxNumber + p_maxNumber + 1 );
			if( this.tryCount++ > 1000 )
				return null;
		}
		while( wrongAnswer2 == rightAnswer || wrongAnswer1 == wrongAnswer2 );
		
		return new MultipleChoiceQuestion( question, rightAnswer.ToString(), wrongAnswer1.ToString(), wrongAnswer2.ToString(), type );
	}
	
	/// <summary>
	/// Legacy question of the form a + b - c with all three numbers from one range, tagged
	/// MultiOperator.
	/// </summary>
	private MultipleChoiceQuestion GenerateQuestion_PlusMinus( int p_minNumber, int p_maxNumber )
	{
		int number1, number2, number3;
		string question;
		int rightAnswer, wrongAnswer1, wrongAnswer2;
		OperationType type = OperationType.MultiOperator;
		
		// Redraws until a + b - c is not negative, within the shared tryCount budget.
		do
		{
			number1 = Random.Range( p_minNumber, p_maxNumber + 1 );
			number2 = Random.Range( p_minNumber, p_maxNumber + 1 );
			number3 = Random.Range( p_minNumber, p_maxNumber + 1 );
			rightAnswer = number1 + number2 - number3;
			if( this.tryCount++ > 1000 )
				return null;
		}
		while( rightAnswer < 0 );
		question = number1.ToString() + " + " + number2.ToString() + " - " + number3.ToString();
		
		do
		{
			// Wrong answers come from min+1 through 2*max - min, e.g. 2..19 for the range 1..10,
			// and must differ from the right answer and from each other.
			wrongAnswer1 = Random.Range( p_minNumber + 1, p_maxNumber + p_maxNumber - p_minNumber + 1 );
			if( this.tryCount++ > 1000 )
				return null;
		}
		while( wrongAnswer1 == rightAnswer );
		
		do
		{
			wrongAnswer2 = Random.Range( p_minNumber + 1, p_maxNumber + p_maxNumber - p_minNumber + 1 );
			if( this.tryCount++ > 1000 )
				return null;
		}
		while( wrongAnswer2 == rightAnswer || wrongAnswer1 == wrongAnswer2 );
		
		return new MultipleChoiceQuestion( question, rightAnswer.ToString(), wrongAnswer1.ToString(), wrongAnswer2.ToString(), type );
	}
	
	// returns value between min and max, divisibleBy is mandatory divisor for number
	private static int GetRandom( int min, int max, int step, int divisibleBy = -1 )
	{
		// Ceiling and floor division give the multiples of divisibleBy inside [min, max]; e.g. min
		// 10, max 30, divisor 4 gives Range(3, 8) * 4, so 12..28. In this branch the step is not
		// used.
		if( divisibleBy != -1 )
			return Random.Range( ( min + divisibleBy - 1 ) / divisibleBy, max / divisibleBy + 1 ) * divisibleBy;
		else
			return Random.Range( ( 0 ), ( ( max - min ) / step + 1 ) ) * step + min;
	}
	
	/// <summary>
	/// Applies the operation to two operands, or to three when use3rd is set; division is integer
	/// division, and any type other than the four handled returns 0.
	/// </summary>
	private static int Combine( int a, int b, int c, OperationType type, bool use3rd )
	{
		return type == OperationType.Plus && use3rd ? a + b + c :
							   type == OperationType.Minus && use3rd ? a - b - c :
							   type == OperationType.Multiply && use3rd ? a * b * c :
							   type == OperationType.Divide && use3rd ? a / b / c :
							   type == OperationType.Plus ? a + b :
							   type == OperationType.Minus ? a - b :
							   type == OperationType.Multiply ? a * b :
							   type == OperationType.Divide ? a / b : 0;
	}

	/// <summary>
	/// Rejects the level cell values "##", empty, or anything containing '-';
	/// GenerateQuestionInternal uses it in its fallback filter when no row carries the level tag.
	/// </summary>
	public static bool ValidLevels( string p_levels )
	{
		if( p_levels == "##" || p_levels == string.Empty || p_levels.Contains( "-" ) )
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Static, so the loaded asset, the parsed definitions and their map number are shared by every
	/// instance and are not cleared by ResetGenerator.
	/// </summary>
	static TextAsset m_LastDataFile = null;
	static Dictionary<int, List<QuestionDefinition>> m_LastQuestionDefinitions;
	static int m_LastMapNumber;

	/// <summary>
	/// Applies a definition's carry flags (hundreds, tens, last-digit regrouping), then requires
	/// the answer to lie within [MinAnswer, MaxAnswer] and be a multiple of AnswerStep. Only the
	/// first two numbers take part in the carry tests, and the last-digit test applies only to Plus
	/// and Minus.
	/// </summary>
	private bool IsValidAnswer(int p_Answer, QuestionDefinition p_QuestionDefinition, int p_Number1, int p_Number2, int p_Number3 = 0)
	{
		//checking stepping conditions
		if( p_QuestionDefinition.StepOver100 == QuestionGeneratorCondition.NotAllowed )
		{
			if( DoesCross100( p_Answer, p_Number1, p_Number2 ) )
				return false;
		}
		else if( p_QuestionDefinition.StepOver100 == QuestionGeneratorCondition.Mandatory )
		{
			if( !DoesCross100( p_Answer, p_Number1, p_Number2 ) )
				return false;
		}

		if (p_QuestionDefinition.StepOver10 == QuestionGeneratorCondition.NotAllowed)
		{
			if (DoesCross10(p_Answer, p_Number1, p_Number2))
				return false;
		}
		else if (p_QuestionDefinition.StepOver10 == QuestionGeneratorCondition.Mandatory)
		{
			if (!DoesCross10(p_Answer, p_Number1, p_Number2))
				return false;
		}

		if (p_QuestionDefinition.StepOver10WithLastDigits == QuestionGeneratorCondition.NotAllowed)
		{
			if (p_QuestionDefinition.OperationType == OperationType.Plus)
			{
				if (DoesCross10AdditionLastDigits(p_Answer, p_Number1, p_Number2))
					return false;
			}
			else if (p_QuestionDefinition.OperationType == OperationType.Minus)
			{
				if (DoesCross10SubtractionLastDigits(p_Answer, p_Number1, p_Number2))
					return false;
			}
		}
		else if (p_QuestionDefinition.StepOver10WithLastDigits == QuestionGeneratorCondition.Mandatory)
		{
			if (p_QuestionDefinition.OperationType == OperationType.Plus)
			{
				if (!DoesCross10AdditionLastDigits(p_Answer, p_Number1, p_Number2))
					return false;
			}
			else if (p_QuestionDefinition.OperationType == OperationType.Minus)
			{
				if (!DoesCross10SubtractionLastDigits(p_Answer, p_Number1, p_Number2))
					return false;
			}
		}
		
		// AnswerStep 5 accepts 35 and rejects 36; C# % keeps the dividend's sign, so a negative
		// multiple such as -10 also gives 0 and passes.
		return IsInRange( p_Answer, p_QuestionDefinition.MinAnswer, p_QuestionDefinition.MaxAnswer ) && (p_Answer % p_QuestionDefinition.AnswerStep) == 0;
	}

	/// <summary>
	/// Range and step check without carry rules, used to vet candidate wrong answers.
	/// </summary>
	private bool IsValidAnswer(int p_Answer, int p_MinAnswer, int p_MaxAnswer, int p_Step)
	{
		return IsInRange(p_Answer, p_MinAnswer, p_MaxAnswer) && p_Answer % p_Step == 0;
	}
	
	private bool IsInRange(int p_Number, int p_MinInclusive, int p_MaxInclusive)
	{
		return (p_Number >= p_MinInclusive && p_Number <= p_MaxInclusive);
	}
	
	/// <summary>
	/// Compares the tens digit of the answer with that of the larger operand; e.g. 27 + 8 = 35
	/// gives 3 against 2, so it counts as crossing, while 23 + 4 = 27 does not. For subtraction, 35
	/// - 8 = 27 compares 2 with 3 and also counts.
	/// </summary>
	private bool DoesCross10(int p_Answer, int p_Number1, int p_Number2)
	{
		int largerNum = (p_Number1 > p_Number2 ? p_Number1 : p_Number2);
		int answerDiv = p_Answer / 10;
		int largerNumDiv = largerNum / 10;
		
		return(answerDiv != largerNumDiv);
	}

	//Check if the last digits of the numbers add up to more than 10
	private bool DoesCross10AdditionLastDigits(int p_Answer, int p_Number1, int p_Number2)
	{
		int n1 = p_Number1 % 10;
		int n2 = p_Number2 % 10;

		// E.g. 27 + 8 gives 7 + 8 = 15 and counts, and 25 + 5 gives exactly 10, which also counts
		// because the test is >= 10.
		return ((n1+n2) >= 10);
	}

	//Check if the last digits of the numbers will cause the difference to be negative
	private bool DoesCross10SubtractionLastDigits(int p_Answer, int p_Number1, int p_Number2)
	{
		int n1 = p_Number1 % 10;
		int n2 = p_Number2 % 10;

		// E.g. 42 - 7 compares 2 with 7, so subtraction needs regrouping and counts as crossing.
		return (n1 < n2);
	}
	
	/// <summary>
	/// Same test as DoesCross10 on the hundreds digit; e.g. 95 + 10 = 105 gives 1 against 0 and
	/// counts.
	/// </summary>
	private bool DoesCross100(int p_Answer, int p_Number1, int p_Number2)
	{
		int largerNum = (p_Number1 > p_Number2 ? p_Number1 : p_Number2);
		int answerDiv = p_Answer / 100;
		int largerNumDiv = largerNum / 100;
		
		return(answerDiv != largerNumDiv);
	}
	
	/// <summary>
	/// Returns the common step of two operands: equal steps pass through, a larger step that is a
	/// multiple of the smaller gives the smaller (5 and 10 give 5), and otherwise 1 (4 and 6 give
	/// 1).
	/// </summary>
	private int ComputeAnswerStep(int p_Number1Step, int p_Number2Step)
	{
		if (p_Number1Step == p_Number2Step)
			return p_Number1Step;
		
		int big,small;
		
		if (p_Number1Step < p_Number2Step)
		{
			small = p_Number1Step;
			big = p_Number2Step;
		}
		else
		{
			small = p_Number2Step;
			big = p_Number1Step;
		}
		
		if (big % small == 0)
			return small;
		
		return 1;
	}

	/// <summary>
	/// Evaluates strictly left to right with no operator precedence; operators "+*" on 2, 3, 4 give
	/// (2 + 3) * 4 = 20. Division is integer division.
	/// </summary>
	private bool GenerateAnswerFromFormatStringOperators(char[] p_Operators, int[] p_Numbers, out int p_Answer)
	{
		// Assigned before the length check so the out parameter is set on the failing path too.
		p_Answer = p_Numbers[0];
		int i = 1;
		if (p_Operators.Length != p_Numbers.Length - 1 )
		{
			Debug.Log("Wrong number of numbers and/or operators passed!");
			return false;
		}

		foreach(char op in p_Operators)
		{
			switch(op)
			{
			case '+':
				p_Answer += p_Numbers[i];
				break;
			case '-':
				p_Answer -= p_Numbers[i];
				break;
			case '*':
				p_Answer *= p_Numbers[i];
				break;
			case '/':
				p_Answer /= p_Numbers[i];
				break;
			default:
				Debug.LogError("Unknown operator " + op + " in format string");
				return false;
			}
			++i;
		}
		return true;
	}

	/// <summary>
	/// Picks two wrong answers near the right answer, offset by whole steps and made non-negative,
	/// that differ from it and from each other and pass the range and step check. Returns false
	/// when the search range outgrows the limit, and callers then redraw the question.
	/// </summary>
	private bool GenerateWrongAnswers(int p_Answer, int p_AnswerStep, int p_MinAnswer, int p_MaxAnswer, out int p_WrongAnswer1, out int p_WrongAnswer2)
	{
		int wrongAnswer1, wrongAnswer2;
		wrongAnswer1 = wrongAnswer2 = 0;
		p_WrongAnswer1 = p_WrongAnswer2 = 0;

		int range = 2; //Range of random numbers for generating wrong answers
		// maxLength / 10 below equals max(p_MaxAnswer, 5), which is the bound the range may not
		// reach.
		int maxLength = Mathf.Max(p_MaxAnswer, 5)*10; //Allowed max length of the wrong answer numbers

		// Keep generating reasonable wrong answers
		int iAttempts = 0;
		// Both candidates start at 0 and equal each other, so the loop body always runs at least
		// once.
		while(wrongAnswer1 == p_Answer || wrongAnswer2 == p_Answer || wrongAnswer1 == wrongAnswer2 ||
			  !IsValidAnswer(wrongAnswer1, p_MinAnswer, p_MaxAnswer, p_AnswerStep) || !IsValidAnswer(wrongAnswer2, p_MinAnswer, p_MaxAnswer, p_AnswerStep))
		{
			// After 50 failed pairs the offset range doubles and the count restarts; e.g. with max
			// answer 20 the range goes 2, 4, 8, 16, and the next doubling to 32 gives up after 200
			// pairs in all.
			if (iAttempts == 50)
			{
				range *= 2; //Increasing range helps find valid answers for certain edge cases
				if (range < maxLength/10)
					iAttempts = 0;
				else
					return false; //We have tried too many wrong answers! Use fall back.
			}
			
			// Random.Range excludes its upper bound, so with range 2 the offset is -2..1 steps; an
			// answer of 12 with step 1 gives candidates 10, 11, 12 or 13.
			wrongAnswer1 = Mathf.Abs(p_Answer + UnityEngine.Random.Range(-range, range) * p_AnswerStep);
			wrongAnswer2 = Mathf.Abs(p_Answer + UnityEngine.Random.Range(-range, range) * p_AnswerStep);
			iAttempts++;
		}
		
		p_WrongAnswer1 = wrongAnswer1;
		p_WrongAnswer2 = wrongAnswer2;
		return true;
	}
	
	/// <summary>
	/// Like GenerateWrongAnswers, but offsets are also scaled by the answer's trailing-zero factor,
	/// so a round product gets round wrong answers.
	/// </summary>
	private bool GenerateWrongAnswersForMultiplication(int p_Answer, int p_AnswerStep, int p_MinAnswer, int p_MaxAnswer, out int p_WrongAnswer1, out int p_WrongAnswer2)
	{
		int wrongAnswer1, wrongAnswer2;
		wrongAnswer1 = wrongAnswer2 = 0;
		p_WrongAnswer1 = p_WrongAnswer2 = 0;

		// One factor of 10 per trailing zero: 40 gives 10, 300 gives 100, and 0 gives 1 because
		// the loop stops at zero; with answer 40, step 1 and range 2 the candidates are 20, 30, 40
		// or 50.
		int divider = 1;
		//Check if the number ends in one or more zeroes so we dont multiply them to the end result
		//This is a simple hack to make sure we dont always generate weird numbers like 80 or 1100
		for (int j = p_Answer; j != 0 && j%10 == 0; j/=10)
		{
			divider*=10;
		}

		int range = 2; //Range of random numbers for generating wrong answers
		// Here the range limit is max(p_MaxAnswer, 5) directly, the same bound
		// GenerateWrongAnswers reaches through its *10 and /10.
		int maxLength = Mathf.Max(p_MaxAnswer, 5); //Allowed max length of the wrong answer numbers
		
		// Keep generating reasonable wrong answers
		int iAttempts = 0;
		while(wrongAnswer1 == p_Answer || wrongAnswer2 == p_Answer || wrongAnswer1 == wrongAnswer2 ||
		      !IsValidAnswer(wrongAnswer1, p_MinAnswer, p_MaxAnswer, p_AnswerStep) || !IsValidAnswer(wrongAnswer2, p_MinAnswer, p_MaxAnswer, p_AnswerStep))
		{
			if (iAttempts == 50)
			{
				range *= 2; //Increasing range helps find valid answers for certain edge cases
				if (range < maxLength)
					iAttempts = 0;
				else
					return false; //We have tried too many wrong answers! Use fall back.
			}

			wrongAnswer1 = Mathf.Abs(p_Answer + UnityEngine.Random.Range(-range, range)*p_AnswerStep*divider);
			wrongAnswer2 = Mathf.Abs(p_Answer + UnityEngine.Random.Range(-range, range)*p_AnswerStep*divider);
			iAttempts++;
		}

		p_WrongAnswer1 = wrongAnswer1;
		p_WrongAnswer2 = wrongAnswer2;
		return true;
	}

	//This is a special generation method for multioperator question generation
	private bool GenerateWrongAnswersForMultiOperator(int p_Answer, int p_AnswerStep, int p_MinAnswer, int p_MaxAnswer, out int p_WrongAnswer1, out int p_WrongAnswer2)
	{
		// Same search as GenerateWrongAnswersForMultiplication, except that the offset scale is
		// chosen by a coin toss between the two rules below.
		int wrongAnswer1, wrongAnswer2;
		wrongAnswer1 = wrongAnswer2 = 0;
		p_WrongAnswer1 = p_WrongAnswer2 = 0;

		int divider = 1;
		//randomly decide to make round numbers
		//this is meant to make generation possible for levels that have both ##00 and ##50 correct answers
		switch(UnityEngine.Random.Range(0, 2))
		{
		// Trailing-zero rule: 1250 has one trailing zero, so the scale is 10 and candidates step
		// by 10.
		case 0:
			//Standard round number generation
			for (int j = p_Answer; j != 0 && j%10 == 0; j/=10)
			{
				divider*=10;
			}
			break;
		// Size rule: above 100 the scale is 10 and above 1000 it is 100; e.g. 1250 gives 100, so
		// candidates such as 1050, 1150 and 1350 keep the 50 ending.
		case 1:
			//Special generation for numbers with 50 in the last position
			if (p_Answer > 100)
				divider*=10;
			if (p_Answer > 1000)
				divider*=10;
			break;
		}
		
		int range = 2; //Range of random numbers for generating wrong answers
		int maxLength = Mathf.Max(p_MaxAnswer, 5); //Allowed max length of the wrong answer numbers
		
		// Keep generating reasonable wrong answers
		int iAttempts = 0;
		while(wrongAnswer1 == p_Answer || wrongAnswer2 == p_Answer || wrongAnswer1 == wrongAnswer2 ||
		      !IsValidAnswer(wrongAnswer1, p_MinAnswer, p_MaxAnswer, p_AnswerStep) || !IsValidAnswer(wrongAnswer2, p_MinAnswer, p_MaxAnswer, p_AnswerStep))
		{
			if (iAttempts == 50)
			{
				range *= 2; //Increasing range helps find valid answers for certain edge cases
				if (range < maxLength)
					iAttempts = 0;
				else
					return false; //We have tried too many wrong answers! Use fall back.
			}
			
			wrongAnswer1 = Mathf.Abs(p_Answer + UnityEngine.Random.Range(-range, range)*p_AnswerStep*divider);
			wrongAnswer2 = Mathf.Abs(p_Answer + UnityEngine.Random.Range(-range, range)*p_AnswerStep*divider);
			iAttempts++;
		}
		
		p_WrongAnswer1 = wrongAnswer1;
		p_WrongAnswer2 = wrongAnswer2;
		return true;
	}

	//This is a special wrong answer generation algorithm for unit conversion question generation
	private bool GenerateWrongAnswersForUnitConversion(int p_Original, int p_Answer, int p_AnswerStep, int p_MinAnswer, int p_MaxAnswer, out int p_WrongAnswer1, out int p_WrongAnswer2)
	{
		// Wrong answers are the answer's significant part multiplied by powers of ten, so they
		// differ from it in scale. The step and range arguments take no part in the result.
		p_WrongAnswer1 = p_WrongAnswer2 = 0;
		int divider = 1;

		//If answer is round simplify it a little
		int tempAnswer = p_Answer;
		// Strips trailing zeros into divider; e.g. 300 leaves tempAnswer 3 and divider 100, while
		// 7 leaves divider 1.
		while (tempAnswer >= 10 && tempAnswer%10 == 0)
		{
			tempAnswer/=10;
			divider*=10;
		}

		bool okAnswers = false;
		int iAttempts = 0;
		while (!okAnswers)
		{
			// No valid pair may exist (an answer of 0 gives only zeros), so give up after too many attempts.
			if (iAttempts++ == m_MaxGenerationAttempts)
				return false;

			// With no trailing zeros the factors are 10, 100 or 1000 (Random.Range(1,4) gives
			// exponents 1 to 3); in the other branches exponent 0 is also possible, so tempAnswer
			// itself can be picked.
			if (divider == 1)
			{
				//Original is a round number, generate funny wrong answers
				p_WrongAnswer1 = (int)Mathf.Pow(10, UnityEngine.Random.Range(1,4))*tempAnswer;
				p_WrongAnswer2 = (int)Mathf.Pow(10, UnityEngine.Random.Range(1,4))*tempAnswer;
			}
			else if (divider == 10)
			{
				p_WrongAnswer1 = (int)Mathf.Pow(10, UnityEngine.Random.Range(0,4))*tempAnswer;
				p_WrongAnswer2 = (int)Mathf.Pow(10, UnityEngine.Random.Range(0,4))*tempAnswer;
			}
			else if (divider == 100)
			{
				p_WrongAnswer1 = (int)Mathf.Pow(10, UnityEngine.Random.Range(0,4))*tempAnswer;
				p_WrongAnswer2 = (int)Mathf.Pow(10, UnityEngine.Random.Range(0,4))*tempAnswer;
			}
			else
			{
				p_WrongAnswer1 = (int)Mathf.Pow(10, UnityEngine.Random.Range(0,4))*tempAnswer;
				p_WrongAnswer2 = (int)Mathf.Pow(10, UnityEngine.Random.Range(0,4))*tempAnswer;
			}

			// Wrong answers must differ from the answer, from each other, and from the number
			// shown in the question.
			if (p_WrongAnswer1 != p_Answer && p_WrongAnswer2 != p_Answer && p_WrongAnswer1 != p_WrongAnswer2 && p_WrongAnswer1 != p_Original && p_WrongAnswer2 != p_Original)
				okAnswers = true;
		}

		return true;
	}

	//This is the new question generator that generates questions and question answer pairs from
	//structured data located in "Resources/Gamedata/" . The data should not be normally updated
	//without consultation with the education department!
	public MultipleChoiceQuestion GenerateQuestionNew(int p_LevelNumber, int p_MapNumber)
	{
		// Loads or reuses the cached definitions for the map; every level in the file is parsed,
		// and p_LevelNumber only selects the entry below.
		Dictionary<int, List<QuestionDefinition>> questionDefinitions = GetQuestionDataForLevel(p_LevelNumber, p_MapNumber);

		//Default fallback question
		MultipleChoiceQuestion fallbackQuestion = new MultipleChoiceQuestion(":)", ":)", ":(", ":(", OperationType.Plus);

		if (questionDefinitions == null)
		{
			Debug.LogError("QuestionGenerator.GenerateQuestionNew: No question data available");
			return fallbackQuestion;
		}
		
		if (!questionDefinitions.ContainsKey(p_LevelNumber))
		{
			Debug.LogError("QuestionGenerator.GenerateQuestionNew: No question data for level " + p_LevelNumber);
			return fallbackQuestion;
		}

		//Choose a random question definition for the level
		int questionIndex = UnityEngine.Random.Range(0, questionDefinitions[p_LevelNumber].Count);

		// Each list in the dictionary is created by adding a definition, so it holds at least one
		// entry and the random index is valid.
		QuestionDefinition questionDefinition = questionDefinitions[p_LevelNumber][questionIndex];
		
		MultipleChoiceQuestion question = null;
		
		QuestionGeneratorDelegate questionGenerator;
		// A definition marked Fixed, by the "fixed" flag or by type "other", uses its stored text
		// whatever its operation type.
		if (questionDefinition.Fixed)
		{
			questionGenerator = GenerateQuestionFromFixedData;
		}
		else
		{
			switch(questionDefinition.OperationType)
			{
			case OperationType.Plus:
				questionGenerator = GeneratePlusQuestion;
				break;
			case OperationType.Minus:
				questionGenerator = GenerateMinusQuestion;
				break;
			case OperationType.Multiply:
				questionGenerator = GenerateMultiplicationQuestion;
				break;
			case OperationType.Divide:
				questionGenerator = GenerateDivisionQuestion;
				break;
			case OperationType.Equation:
				questionGenerator = GenerateEquationQuestion;
				break;
			case OperationType.Fraction:
				questionGenerator = GenerateFractionQuestion;
				break;
			case OperationType.MultiOperator:
				questionGenerator = GenerateMultiOperatorQuestion;
				break;
			case OperationType.UnitConversion:
				questionGenerator = GenerateUnitConversionQuestion;
				break;
			case OperationType.Other:
				questionGenerator = GenerateQuestionFromFixedData;
				break;
			case OperationType.Decimal:
				questionGenerator = GenerateDecimalQuestion;
				break;
			default:
				Debug.LogError("QuestionDefinition.OperationType has invalid value!");
				return fallbackQuestion;
			}
		}
		
		// A generator returns false once its attempt limit or a data check fails, and the fallback
		// question is returned instead.
		if (!questionGenerator(questionDefinition, ref question))
		{
			Debug.LogError("Unable to generate question for level " + p_LevelNumber + " on map " + p_MapNumber + " from validated data. Jonas needs to know about this!");
			return fallbackQuestion;
		}

		return question;
	}
	
	/// <summary>
	/// Copies the stored question and answers; FixedAnswers[0] is the correct answer, and Fraction
	/// questions are always printed as fractions.
	/// </summary>
	private bool GenerateQuestionFromFixedData(QuestionDefinition p_QuestionDefinition, ref MultipleChoiceQuestion p_Question)
	{
		p_Question = new MultipleChoiceQuestion(p_QuestionDefinition.FixedQuestion, 
		                                        p_QuestionDefinition.FixedAnswers[0], 
		                                        p_QuestionDefinition.FixedAnswers[1], 
		                                        p_QuestionDefinition.FixedAnswers[2], 
		                                        p_QuestionDefinition.OperationType, p_QuestionDefinition.PrintAsFraction || p_QuestionDefinition.OperationType == OperationType.Fraction);
		return true;
	}
	
	/// <summary>
	/// Draws number1 from range 0 and number2 from range 1, or copies number1 when SameNums is set,
	/// so a definition needs two number ranges unless that flag is on. Each attempt draws a fresh
	/// pair, and it fails after m_MaxGenerationAttempts attempts without a valid answer and
	/// wrong-answer pair.
	/// </summary>
	private bool GeneratePlusQuestion(QuestionDefinition p_QuestionDefinition, ref MultipleChoiceQuestion p_Question)
	{
		bool generated = false;
		//Don't make an infinite loop just for safety reasons
		
		int iAttempts = m_MaxGenerationAttempts;
		int attempt = 0;
		
		while (!generated)
		{
			int number1 = RandomIntegerWithStep(p_QuestionDefinition.MinQuestionNumbers[0], p_QuestionDefinition.MaxQuestionNumbers[0], p_QuestionDefinition.QuestionNumberSteps[0]);
			int number2 = 0;
			
			if (p_QuestionDefinition.SameNums)
				number2 = number1;
			else
				number2 = RandomIntegerWithStep(p_QuestionDefinition.MinQuestionNumbers[1], p_QuestionDefinition.MaxQuestionNumbers[1], p_QuestionDefinition.QuestionNumberSteps[1]);
			
			int answer = 0;
			
			answer = number1 + number2;
			
			//Make sure answer is good!
			if (IsValidAnswer(answer, p_QuestionDefinition, number1, number2))
			{
				string questionStr = number1 + " + " + number2;
				
				//Now we can generate reasonable wrong answers
				int wrongAnswer1, wrongAnswer2;
				//wrong answers are randomly included...
				if (GenerateWrongAnswers(answer, p_QuestionDefinition.AnswerStep, p_QuestionDefinition.MinAnswer, p_QuestionDefinition.MaxAnswer, out wrongAnswer1, out wrongAnswer2))
				{
					p_Question = new MultipleChoiceQuestion(questionStr, answer.ToString(), wrongAnswer1.ToString(), wrongAnswer2.ToString(), p_QuestionDefinition.OperationType, p_QuestionDefinition.PrintAsFraction);
					generated = true;
				}
			}
			
			++attempt;
			if (attempt == iAttempts && !generated)
			{
				Debug.LogError("Unable to generate plus question for level " + p_QuestionDefinition.Level + ", too many attempts");
				return false;
			}
		}
		
		return true;
	}
	
	/// <summary>
	/// Same flow as GeneratePlusQuestion with subtraction; a negative result is rejected only if
	/// MinAnswer excludes it.
	/// </summary>
	private bool GenerateMinusQuestion(QuestionDefinition p_QuestionDefinition, ref MultipleChoiceQuestion p_Question)
	{
		bool generated = false;
		//Don't make an infinite loop just for safety reasons
		
		int iAttempts = m_MaxGenerationAttempts;
		int attempt = 0;
		
		while (!generated)
		{
			int number1 = RandomIntegerWithStep(p_QuestionDefinition.MinQuestionNumbers[0], p_QuestionDefinition.MaxQuestionNumbers[0], p_QuestionDefinition.QuestionNumberSteps[0]);
			int number2 = 0;
			
			if (p_QuestionDefinition.SameNums)
				number2 = number1;
			else
				number2 = RandomIntegerWithStep(p_QuestionDefinition.MinQuestionNumbers[1], p_QuestionDefinition.MaxQuestionNumbers[1], p_QuestionDefinition.QuestionNumberSteps[1]);
			
			int answer = 0;
			
			answer = number1 - number2;
			
			//Make sure answer is good!
			if (IsValidAnswer(answer, p_QuestionDefinition, number1, number2))
			{
				string questionStr = number1 + " - " + number2;
				
				//Now we can generate reasonable wrong answers
				int wrongAnswer1, wrongAnswer2;
				if (GenerateWrongAnswers(answer, p_QuestionDefinition.AnswerStep, p_QuestionDefinition.MinAnswer, p_QuestionDefinition.MaxAnswer, out wrongAnswer1, out wrongAnswer2))
				{
					p_Question = new MultipleChoiceQuestion(questionStr, answer.ToString(), wrongAnswer1.ToString(), wrongAnswer2.ToString(), p_QuestionDefinition.OperationType, p_QuestionDefinition.PrintAsFraction);
					generated = true;
				}
			}
			
			++attempt;
			if (attempt == iAttempts && !generated)
			{
				Debug.LogError("Unable to generate minus question for level " + p_QuestionDefinition.Level + ", too many attempts");
				return false;
			}
		}
		
		return true;
	}
	
	/// <summary>
	/// Same flow with multiplication; wrong answers come from GenerateWrongAnswersForMultiplication
	/// so that round products get round alternatives.
	/// </summary>
	private bool GenerateMultiplicationQuestion(QuestionDefinition p_QuestionDefinition, ref MultipleChoiceQuestion p_Question)
	{
		bool generated = false;
		//Don't make an infinite loop just for safety reasons
		
		int iAttempts = m_MaxGenerationAttempts;
		int attempt = 0;
		
		while (!generated)
		{
			int number1 = RandomIntegerWithStep(p_QuestionDefinition.MinQuestionNumbers[0], p_QuestionDefinition.MaxQuestionNumbers[0], p_QuestionDefinition.QuestionNumberSteps[0]);
			int number2 = 0;
			
			if (p_QuestionDefinition.SameNums)
				number2 = number1;
			else
				number2 = RandomIntegerWithStep(p_QuestionDefinition.MinQuestionNumbers[1], p_QuestionDefinition.MaxQuestionNumbers[1], p_QuestionDefinition.QuestionNumberSteps[1]);
			
			int answer = number1 * number2;
			
			//Make sure answer is good!
			if (IsValidAnswer(answer, p_QuestionDefinition, number1, number2))
			{
				string questionStr = number1 + " * " + number2;
				
				//Now we can generate reasonable wrong answers
				int wrongAnswer1, wrongAnswer2;
				//Added a special generator to handle wrong answers between times 1-9
				if (GenerateWrongAnswersForMultiplication(answer, p_QuestionDefinition.AnswerStep, p_QuestionDefinition.MinAnswer, p_QuestionDefinition.MaxAnswer, out wrongAnswer1, out wrongAnswer2))
				{
					p_Question = new MultipleChoiceQuestion(questionStr, answer.ToString(), wrongAnswer1.ToString(), wrongAnswer2.ToString(), p_QuestionDefinition.OperationType, p_QuestionDefinition.PrintAsFraction);
					generated = true;
				}
			}
			
			++attempt;
			if (attempt == iAttempts && !generated)
			{
				Debug.LogError("Unable to generate multiplication question for level " + p_QuestionDefinition.Level + ", too many attempts");
				return false;
			}
		}
		
		return true;
	}

	/// <summary>
	/// Needs a dividend divisible by a non-zero divisor; the inner loop redraws until that holds,
	/// and only the outer loop counts attempts.
	/// </summary>
	private bool GenerateDivisionQuestion(QuestionDefinition p_QuestionDefinition, ref MultipleChoiceQuestion p_Question)
	{
		bool generated = false;
		//Don't make an infinite loop just for safety reasons
		
		int iAttempts = m_MaxGenerationAttempts;
		int attempt = 0;
		
		while (!generated)
		{
			int number1 = 0;
			int number2 = 0;
			
			while (number1 == 0 || number2 == 0 || (number1 % number2 != 0))
			{
				number1 = RandomIntegerWithStep(p_QuestionDefinition.MinQuestionNumbers[0], p_QuestionDefinition.MaxQuestionNumbers[0], p_QuestionDefinition.QuestionNumberSteps[0]);
				number2 = RandomIntegerWithStep(p_QuestionDefinition.MinQuestionNumbers[1], p_QuestionDefinition.MaxQuestionNumbers[1], p_QuestionDefinition.QuestionNumberSteps[1]);
				
				// With premult1by2 the dividend becomes number1 * number2, so any non-zero divisor
				// divides it exactly; e.g. 6 and 4 give 24 / 4 = 6.
				if (p_QuestionDefinition.Premult1by2)
					number1 *= number2;
			}
			
			int answer = number1 / number2;
			
			//Make sure answer is good!
			if (IsValidAnswer(answer, p_QuestionDefinition, number1, number2))
			{
				string questionStr = number1 + " / " + number2;
				
				//Now we can generate reasonable wrong answers
				int wrongAnswer1, wrongAnswer2;
				if (GenerateWrongAnswers(answer, p_QuestionDefinition.AnswerStep, p_QuestionDefinition.MinAnswer, p_QuestionDefinition.MaxAnswer, out wrongAnswer1, out wrongAnswer2))
				{
					p_Question = new MultipleChoiceQuestion(questionStr, answer.ToString(), wrongAnswer1.ToString(), wrongAnswer2.ToString(), p_QuestionDefinition.OperationType, p_QuestionDefinition.PrintAsFraction);
					generated = true;
				}
			}
			
			++attempt;
			if (attempt == iAttempts && !generated)
			{
				Debug.LogError("Unable to generate division question for level " + p_QuestionDefinition.Level + ", too many attempts");
				return false;
			}
		}
		
		return true;
	}

	private bool GenerateEquationQuestion(QuestionDefinition p_QuestionDefinition, ref MultipleChoiceQuestion p_Question)
	{
		return false;
	}
	
	private bool GenerateFractionQuestion(QuestionDefinition p_QuestionDefinition, ref MultipleChoiceQuestion p_Question)
	{
		return false;
	}
	
	private bool GenerateDecimalQuestion(QuestionDefinition p_QuestionDefinition, ref MultipleChoiceQuestion p_Question)
	{
		return false;
	}
	
	/// <summary>
	/// Needs three number ranges and a Format of exactly two operator characters after trimming,
	/// e.g. "+-" giving "12 + 5 - 3"; a Format that yields any other count, such as "+ -" with an
	/// inner space, makes the operator parser return false, and the method then fails at once
	/// without retrying.
	/// </summary>
	private bool GenerateMultiOperatorQuestion(QuestionDefinition p_QuestionDefinition, ref MultipleChoiceQuestion p_Question)
	{
		bool generated = false;

		//Some question data may cause this to run for a very long time, as it generates
		//different types of operator pairs and can get stuck, so attempts are limited
		int iAttempts = m_MaxGenerationAttempts;
		int attempt = 0;
		
		while (!generated)
		{
			int number1 = RandomIntegerWithStep(p_QuestionDefinition.MinQuestionNumbers[0], p_QuestionDefinition.MaxQuestionNumbers[0], p_QuestionDefinition.QuestionNumberSteps[0]);
			int number2 = RandomIntegerWithStep(p_QuestionDefinition.MinQuestionNumbers[1], p_QuestionDefinition.MaxQuestionNumbers[1], p_QuestionDefinition.QuestionNumberSteps[1]);
			int number3 = RandomIntegerWithStep(p_QuestionDefinition.MinQuestionNumbers[2], p_QuestionDefinition.MaxQuestionNumbers[2], p_QuestionDefinition.QuestionNumberSteps[2]);
			
			//Parse the format string and generate the question format string
			char[] operators = p_QuestionDefinition.Format.Trim().ToCharArray();
			
			int answer;
			if (!GenerateAnswerFromFormatStringOperators(operators, new int[] {number1, number2, number3}, out answer))
				return false;
			
			//Make sure answer is good!
			//Default answer pattern is: Number1, Number2, Number3, Operator1, Operator2, =, Answer
			if (IsValidAnswer(answer, p_QuestionDefinition, number1, number2))
			{
				string questionStr = string.Format("{0} {1} {2} {3} {4}", number1, operators[0], number2, operators[1], number3);
				
				//Now we can generate reasonable wrong answers
				int wrongAnswer1, wrongAnswer2;
				
				if (GenerateWrongAnswersForMultiOperator(answer, p_QuestionDefinition.AnswerStep, p_QuestionDefinition.MinAnswer, p_QuestionDefinition.MaxAnswer, out wrongAnswer1, out wrongAnswer2))
				{
					p_Question = new MultipleChoiceQuestion(questionStr, answer.ToString(), wrongAnswer1.ToString(), wrongAnswer2.ToString(), p_QuestionDefinition.OperationType, p_QuestionDefinition.PrintAsFraction);
					generated = true;
				}
			}
			
			++attempt;
			if (attempt == iAttempts && !generated)
			{
				Debug.LogError("Unable to generate multi operator question for level " + p_QuestionDefinition.Level + ", too many attempts");
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// Format names the conversion direction and must match one of the lowercase unit pairs
	/// exactly.
	/// </summary>
	private bool GenerateUnitConversionQuestion(QuestionDefinition p_QuestionDefinition, ref MultipleChoiceQuestion p_Question)
	{
		//The conversion type is indicated by the question format string
		switch(p_QuestionDefinition.Format)
		{
		case "l-dl":
			return GenerateLitersToDesilitersConversionQuestion(p_QuestionDefinition, ref p_Question);
		case "dl-l":
			return GenerateDesilitersToLitersConversionQuestion(p_QuestionDefinition, ref p_Question);
		case "m-cm":
			return GenerateMetersToCentimetersConversionQuestion(p_QuestionDefinition, ref p_Question);
		case "cm-m":
			return GenerateCentimetersToMetersConversionQuestion(p_QuestionDefinition, ref p_Question);
		case "m-km":
			return GenerateMetersToKilometersConversionQuestion(p_QuestionDefinition, ref p_Question);
		case "km-m":
			return GenerateKilometersToMetersConversionQuestion(p_QuestionDefinition, ref p_Question);
		case "g-kg":
			return GenerateGramsToKilogramsConversionQuestion(p_QuestionDefinition, ref p_Question);
		case "kg-g":
			return GenerateKilogramsToGramsConversionQuestion(p_QuestionDefinition, ref p_Question);
		default:
			Debug.LogError("Unknown unit conversion spefication in format string: " + p_QuestionDefinition.Format);
			return false;
		}
	}
	
	/// <summary>
	/// The answer is liters times 10, and the definition's range for number 0 is scaled the same
	/// way; e.g. 4 l is 40 dl, candidates are 4, 40, 400 and 4000, and with 40 and the shown 4
	/// excluded the pair must be 400 and 4000.
	/// </summary>
	private bool GenerateLitersToDesilitersConversionQuestion(QuestionDefinition p_QuestionDefinition, ref MultipleChoiceQuestion p_Question)
	{
		//Question is generated from the input string containing minimum and maximum liters
		//Since we only do liters, decilitres can end up being 1000l for example and thus making questions harder
		
		int numLiters = RandomIntegerWithStep(p_QuestionDefinition.MinQuestionNumbers[0], p_QuestionDefinition.MaxQuestionNumbers[0], p_QuestionDefinition.QuestionNumberSteps[0]);
		int numDecilitres = numLiters*10;
		
		string questionStr = string.Format("Muunna mittayksiköt:\n{0} l = _ dl", numLiters);

		int wrongAnswer1, wrongAnswer2;

		if (!GenerateWrongAnswersForUnitConversion(numLiters, numDecilitres, 10, p_QuestionDefinition.MinQuestionNumbers[0]*10, p_QuestionDefinition.MaxQuestionNumbers[0]*10, out wrongAnswer1, out wrongAnswer2))
			return false;

		p_Question = new MultipleChoiceQuestion(questionStr, numDecilitres.ToString(), wrongAnswer1.ToString(), wrongAnswer2.ToString(), OperationType.UnitConversion, p_QuestionDefinition.PrintAsFraction);

		return true;
	}
	
	/// <summary>
	/// Integer division, so the answer is exact only when the drawn decilitre value is a multiple
	/// of 10, e.g. 30 dl gives 3 l.
	/// </summary>
	private bool GenerateDesilitersToLitersConversionQuestion(QuestionDefinition p_QuestionDefinition, ref MultipleChoiceQuestion p_Question)
	{
		//Question is generated from the input string containing minimum and maximum decilitres
		
		int numDecilitres = RandomIntegerWithStep(p_QuestionDefinition.MinQuestionNumbers[0], p_QuestionDefinition.MaxQuestionNumbers[0], p_QuestionDefinition.QuestionNumberSteps[0]);
		int numLiters = numDecilitres/10;
		
		string questionStr = string.Format("Muunna mittayksiköt:\n{0} dl = _ l", numDecilitres);
		
		int wrongAnswer1, wrongAnswer2;
		
		if (!GenerateWrongAnswersForUnitConversion(numDecilitres, numLiters, 1, p_QuestionDefinition.MinQuestionNumbers[0]/10, p_QuestionDefinition.MaxQuestionNumbers[0]/10, out wrongAnswer1, out wrongAnswer2))
			return false;
		
		p_Question = new MultipleChoiceQuestion(questionStr, numLiters.ToString(), wrongAnswer1.ToString(), wrongAnswer2.ToString(), OperationType.UnitConversion, p_QuestionDefinition.PrintAsFraction);
		
		return true;
	}
	
	/// <summary>
	/// E.g. 3 m gives 300 cm; stripping the zeros gives candidates 3, 30, 300 and 3000, and with
	/// 300 and 3 excluded the pair is 30 and 3000.
	/// </summary>
	private bool GenerateMetersToCentimetersConversionQuestion(QuestionDefinition p_QuestionDefinition, ref MultipleChoiceQuestion p_Question)
	{
		//Question is generated from the input string containing minimum and maximum meters
		
		int numMeters = RandomIntegerWithStep(p_QuestionDefinition.MinQuestionNumbers[0], p_QuestionDefinition.MaxQuestionNumbers[0], p_QuestionDefinition.QuestionNumberSteps[0]);
		int numCentimeters = numMeters*100;
		
		string questionStr = string.Format("Muunna mittayksiköt:\n{0} m = _ cm", numMeters);
		
		int wrongAnswer1, wrongAnswer2;
		
		if (!GenerateWrongAnswersForUnitConversion(numMeters, numCentimeters, 100, p_QuestionDefinition.MinQuestionNumbers[0]*100, p_QuestionDefinition.MaxQuestionNumbers[0]*100, out wrongAnswer1, out wrongAnswer2))
			return false;
		
		p_Question = new MultipleChoiceQuestion(questionStr, numCentimeters.ToString(), wrongAnswer1.ToString(), wrongAnswer2.ToString(), OperationType.UnitConversion, p_QuestionDefinition.PrintAsFraction);
		
		return true;
	}
	
	/// <summary>
	/// Integer division by 100, so the answer is exact only for multiples of 100 centimetres.
	/// </summary>
	private bool GenerateCentimetersToMetersConversionQuestion(QuestionDefinition p_QuestionDefinition, ref MultipleChoiceQuestion p_Question)
	{
		//Question is generated from the input string containing minimum and maximum centimeters
		
		int numCentimeters = RandomIntegerWithStep(p_QuestionDefinition.MinQuestionNumbers[0], p_QuestionDefinition.MaxQuestionNumbers[0], p_QuestionDefinition.QuestionNumberSteps[0]);
		int numMeters = numCentimeters/100;
		
		string questionStr = string.Format("Muunna mittayksiköt:\n{0} cm = _ m", numCentimeters);
		
		int wrongAnswer1, wrongAnswer2;
		
		if (!GenerateWrongAnswersForUnitConversion(numCentimeters, numMeters, 1, p_QuestionDefinition.MinQuestionNumbers[0]/100, p_QuestionDefinition.MaxQuestionNumbers[0]/100, out wrongAnswer1, out wrongAnswer2))
			return false;
		
		p_Question = new MultipleChoiceQuestion(questionStr, numMeters.ToString(), wrongAnswer1.ToString(), wrongAnswer2.ToString(), OperationType.UnitConversion, p_QuestionDefinition.PrintAsFraction);
		
		return true;
	}
	
	/// <summary>
	/// Integer division by 1000, so the answer is exact only for multiples of 1000 metres.
	/// </summary>
	private bool GenerateMetersToKilometersConversionQuestion(QuestionDefinition p_QuestionDefinition, ref MultipleChoiceQuestion p_Question)
	{
		//Question is generated from the input string containing minimum and maximum meters
		
		int numMeters = RandomIntegerWithStep(p_QuestionDefinition.MinQuestionNumbers[0], p_QuestionDefinition.MaxQuestionNumbers[0], p_QuestionDefinition.QuestionNumberSteps[0]);
		int numKilometers = numMeters/1000;
		
		string questionStr = string.Format("Muunna mittayksiköt:\n{0} m = _ km", numMeters);
		
		int wrongAnswer1, wrongAnswer2;
		
		if (!GenerateWrongAnswersForUnitConversion(numMeters, numKilometers, 1, p_QuestionDefinition.MinQuestionNumbers[0]/1000, p_QuestionDefinition.MaxQuestionNumbers[0]/1000, out wrongAnswer1, out wrongAnswer2))
			return false;
		
		p_Question = new MultipleChoiceQuestion(questionStr, numKilometers.ToString(), wrongAnswer1.ToString(), wrongAnswer2.ToString(), OperationType.UnitConversion, p_QuestionDefinition.PrintAsFraction);
		
		return true;
	}
	
	/// <summary>
	/// The answer is kilometres times 1000; as in the other multiplying conversions, the wrong
	/// answers share its leading digits.
	/// </summary>
	private bool GenerateKilometersToMetersConversionQuestion(QuestionDefinition p_QuestionDefinition, ref MultipleChoiceQuestion p_Question)
	{
		//Question is generated from the input string containing minimum and maximum kilometers
		
		int numKilometers = RandomIntegerWithStep(p_QuestionDefinition.MinQuestionNumbers[0], p_QuestionDefinition.MaxQuestionNumbers[0], p_QuestionDefinition.QuestionNumberSteps[0]);
		int numMeters = numKilometers*1000;
		
		string questionStr = string.Format("Muunna mittayksiköt:\n{0} km = _ m", numKilometers);
		
		int wrongAnswer1, wrongAnswer2;
		
		if (!GenerateWrongAnswersForUnitConversion(numKilometers, numMeters, 1, p_QuestionDefinition.MinQuestionNumbers[0]*1000, p_QuestionDefinition.MaxQuestionNumbers[0]*1000, out wrongAnswer1, out wrongAnswer2))
			return false;
		
		p_Question = new MultipleChoiceQuestion(questionStr, numMeters.ToString(), wrongAnswer1.ToString(), wrongAnswer2.ToString(), OperationType.UnitConversion, p_QuestionDefinition.PrintAsFraction);
		
		return true;
	}
	
	/// <summary>
	/// Integer division by 1000, so the answer is exact only for multiples of 1000 grams.
	/// </summary>
	private bool GenerateGramsToKilogramsConversionQuestion(QuestionDefinition p_QuestionDefinition, ref MultipleChoiceQuestion p_Question)
	{
		//Question is generated from the input string containing minimum and maximum grams
		
		int numGrams = RandomIntegerWithStep(p_QuestionDefinition.MinQuestionNumbers[0], p_QuestionDefinition.MaxQuestionNumbers[0], p_QuestionDefinition.QuestionNumberSteps[0]);
		int numKilograms = numGrams/1000;
		
		string questionStr = string.Format("Muunna mittayksiköt:\n{0} g = _ kg", numGrams);
		
		int wrongAnswer1, wrongAnswer2;
		
		if (!GenerateWrongAnswersForUnitConversion(numGrams, numKilograms, 1, p_QuestionDefinition.MinQuestionNumbers[0]/1000, p_QuestionDefinition.MaxQuestionNumbers[0]/1000, out wrongAnswer1, out wrongAnswer2))
			return false;
		
		p_Question = new MultipleChoiceQuestion(questionStr, numKilograms.ToString(), wrongAnswer1.ToString(), wrongAnswer2.ToString(), OperationType.UnitConversion, p_QuestionDefinition.PrintAsFraction);
		
		return true;
	}
	
	/// <summary>
	/// The answer is kilograms times 1000, e.g. 2 kg is 2000 g.
	/// </summary>
	private bool GenerateKilogramsToGramsConversionQuestion(QuestionDefinition p_QuestionDefinition, ref MultipleChoiceQuestion p_Question)
	{
		//Question is generated from the input string containing minimum and maximum kilorgams
		
		int numKilograms = RandomIntegerWithStep(p_QuestionDefinition.MinQuestionNumbers[0], p_QuestionDefinition.MaxQuestionNumbers[0], p_QuestionDefinition.QuestionNumberSteps[0]);
		int numGrams = numKilograms*1000;
		
		string questionStr = string.Format("Muunna mittayksiköt:\n{0} kg = _ g", numKilograms);
		
		int wrongAnswer1, wrongAnswer2;
		
		if (!GenerateWrongAnswersForUnitConversion(numKilograms, numGrams, 1, p_QuestionDefinition.MinQuestionNumbers[0]*1000, p_QuestionDefinition.MaxQuestionNumbers[0]*1000, out wrongAnswer1, out wrongAnswer2))
			return false;
		
		p_Question = new MultipleChoiceQuestion(questionStr, numGrams.ToString(), wrongAnswer1.ToString(), wrongAnswer2.ToString(), OperationType.UnitConversion, p_QuestionDefinition.PrintAsFraction);
		
		return true;
	}

	private enum UnitConversionType
	{
		LitersToDesiliters,
		DesilitersToLiters,
		MetersToCentimeters,
		CentimetersToMeters,
	}
	
	/// <summary>
	/// Step 1 gives any integer in the inclusive range; otherwise the result is a multiple of the
	/// step between floor(min/step) and floor(max/step) steps, e.g. min 5, max 23, step 5 gives 5,
	/// 10, 15 or 20.
	/// </summary>
	private int RandomIntegerWithStep(int p_MinInclusive, int p_MaxInclusive, int p_Step)
	{
		if (p_Step == 1)
		{
			return UnityEngine.Random.Range(p_MinInclusive, p_MaxInclusive+1);
		}
		else
		{
			return UnityEngine.Random.Range(p_MinInclusive/p_Step, p_MaxInclusive/p_Step+1) * p_Step;
		}
	}
	
	/// <summary>
	/// Reloads when nothing has been loaded yet or the map number changed; otherwise it returns the
	/// static cache, so repeated calls on one map parse the file only once.
	/// </summary>
	private Dictionary<int, List<QuestionDefinition>> GetQuestionDataForLevel(int p_LevelNumber, int p_MapNumber)
	{
		if (m_LastDataFile == null || p_MapNumber != m_LastMapNumber)
		{
			//Load data from somewhere
			string dataFileName = "";
			if (m_TestDataFileName != null && m_TestDataFileName != string.Empty)
				dataFileName = m_TestDataFileName;
			else
				dataFileName = "no_such_file";
			
			// Resources.Load returns null when no asset exists at the path, and the cast gives
			// null when the asset is not a TextAsset; either case returns null here.
			m_LastDataFile = Resources.Load("Questions/" + dataFileName) as TextAsset;
			if (m_LastDataFile == null)
			{
				Debug.LogError("Unable to load question data file " + dataFileName);
				return null;
			}

			if (!ParseQuestionDataFile(m_LastDataFile, out m_LastQuestionDefinitions))
			{
				// m_LastMapNumber is updated only after a successful parse, so a failed load for a
				// new map does not mark that map as cached.
				Debug.LogError("Unable to parse question data file " + m_LastDataFile.name);
				return null;
			}
			
			//Save last map
			m_LastMapNumber = p_MapNumber;
			
			Debug.Log("Parsed question definitions for " + m_LastQuestionDefinitions.Count + " levels in map " + p_MapNumber + " from " + m_LastDataFile.name);
		}
		
		return m_LastQuestionDefinitions;
	}
	
	private bool ParseQuestionDataFile(TextAsset p_DataFile, out Dictionary<int, List<QuestionDefinition>> p_QuestionDefinitions)
	{
		// Any line whose first character is not a digit, such as a header, is skipped, and one
		// malformed data line rejects the whole file.
		string[] lines = p_DataFile.text.Split('\n');
		
		List<QuestionDefinition> questionDefinitions = new List<QuestionDefinition>();
		
		for (int i = 0; i < lines.Length; ++i)
		{
			//Ignore empty lines
			if (lines[i].Length == 0)
				continue;
			
			//Ignore lines that don't start with a number
			if (!char.IsNumber(lines[i], 0))
				continue;
			
			QuestionDefinition q;
			
			//If we can't generate a question definition, we fail ugly!
			if (!ParseQuestionDefinition(lines[i], out q))
			{
				Debug.LogError("Unable to parse question definition in " + p_DataFile.name + " on line " + (i+1));
				p_QuestionDefinitions = null;
				return false;
			}

			questionDefinitions.Add(q);
		}
		
		//Re-map all question definitions according to level
		//This allows faster lookup later on when generating questions
		p_QuestionDefinitions = new Dictionary<int, List<QuestionDefinition>>();
		
		// Groups definitions by level while keeping file order, so GenerateQuestionNew can index a
		// level's list directly.
		foreach(QuestionDefinition q in questionDefinitions)
		{
			if (!p_QuestionDefinitions.ContainsKey(q.Level))
				p_QuestionDefinitions.Add(q.Level, new List<QuestionDefinition>());
			
			p_QuestionDefinitions[q.Level].Add(q);
		}

		return true;
	}
	
	/// <summary>
	/// Splits one line on ';'. A generated type needs at least 14 fields because fields 7, 10 and
	/// 13 are always read, and its number ranges must be contiguous from field 7, since their count
	/// comes from which start fields are non-empty but they are parsed in order from 7. A fixed
	/// type reads the question from field 3 and the answers from fields 4 to 6.
	/// </summary>
	private bool ParseQuestionDefinition(string p_Text, out QuestionDefinition p_QuestionDefinition)
	{
		p_QuestionDefinition = new QuestionDefinition();
		
		//Format for the question data is:
		//LEVEL_NUMBER;QUESTION_TYPE;GENERATOR_FLAGS;[STRING_OR_STRING_FORMAT];X;Y;STEP;A1;B1;STEP;A2;B2;STEP;... AN;BN;STEP
		//We support up to 4 number generators for each question now
		
		//Split the line into substrings so it's easier to parse
		string[] tokens = p_Text.Split(';');
		
		//Parse level
		if (!int.TryParse(tokens[0], out p_QuestionDefinition.Level))
		{
			Debug.LogError("Error parsing level number");
			return false;
		}
		
		//Parse operation type
		if (!ParseOperationType(tokens[1], ref p_QuestionDefinition.OperationType))
		{
			Debug.LogError("Error parsing operation type");
			return false;
		}
		
		// Type "other" is always fixed; the "fixed" flag parsed next can make any other type fixed
		// as well.
		if (p_QuestionDefinition.OperationType == OperationType.Other)
			p_QuestionDefinition.Fixed = true;
		
		//Parse generator flags
		if (!ParseFlags(tokens[2], ref p_QuestionDefinition))
		{
			Debug.LogError("Error parsing generator flags");
			return false;
		}
		
		//Store question format string
		p_QuestionDefinition.Format = tokens[3];
		
		//If this is not fixed type, we must parse answer generator parameters and number generator parameters
		if (!p_QuestionDefinition.Fixed)
		{
			//Parse min and max answer
			if (!int.TryParse(tokens[4], out p_QuestionDefinition.MinAnswer))
			{
				Debug.LogError("Error parsing min answer");
				return false;
			}
			if (!int.TryParse(tokens[5], out p_QuestionDefinition.MaxAnswer))
			{
				Debug.LogError("Error parsing max answer");
				return false;
			}
			//Parse answer step
			if (!int.TryParse(tokens[6], out p_QuestionDefinition.AnswerStep))
			{
				//Check if generator flags does not demand a step!
				if (tokens[6].Trim().Length == 0)
				{
					// A blank answer-step field defaults to 1; any other non-numeric text fails
					// the line.
					p_QuestionDefinition.AnswerStep = 1;
				}
				else
				{
					Debug.LogError("Error parsing answer step");
					return false;
				}
			}
			
			//Compute the number of numbers in the question based on presence in external string tokens
			int numNumbers = 0;
			// E.g. "3;plus;nocross10;;0;20;1;1;10;1;1;10;1;;;" has fields 7 and 10 filled and 13
			// empty, so two ranges, each 1 to 10 with step 1.
			if (tokens[7] != null && tokens[7].Length > 0)
				numNumbers++;
			if (tokens[10] != null && tokens[10].Length > 0)
				numNumbers++;
			if (tokens[13] != null && tokens[13].Length > 0)
				numNumbers++;
			
			//Parse numbers to arrays (practical)
			p_QuestionDefinition.MinQuestionNumbers = new int[numNumbers];
			p_QuestionDefinition.MaxQuestionNumbers = new int[numNumbers];
			p_QuestionDefinition.QuestionNumberSteps = new int[numNumbers];
			
			int index = 7;
			
			for (int i = 0; i < numNumbers; ++i)
			{
				//Parse min,max,step of the first number
				if (!int.TryParse(tokens[index], out p_QuestionDefinition.MinQuestionNumbers[i]))
				{
					Debug.LogError("Error parsing min number " + (i+1));
					return false;
				}
				if (!int.TryParse(tokens[index+1], out p_QuestionDefinition.MaxQuestionNumbers[i]))
				{
					Debug.LogError("Error parsing max number " + (i+1));
					return false;
				}
				if (!int.TryParse(tokens[index+2], out p_QuestionDefinition.QuestionNumberSteps[i]))
				{
					Debug.LogError("Error parsing step for number " + (i+1));
					return false;
				}
				//Move indices forward
				index += 3;
			}
		}
		else
		{
			//If this is fixed type we simply store question and answers directly from the file
			
			if (p_QuestionDefinition.LocalizeFixedQuestionString)
				p_QuestionDefinition.FixedQuestion = Framework.Localizer.Localize(tokens[3]);
			else
				p_QuestionDefinition.FixedQuestion = tokens[3];
			
			// Field 4 is the correct answer and fields 5 and 6 are the wrong ones, the order
			// GenerateQuestionFromFixedData relies on.
			p_QuestionDefinition.FixedAnswers = new string[]{tokens[4], tokens[5], tokens[6]};
		}
		
		
		return true;
	}
	
	/// <summary>
	/// Matches lowercase names exactly; an unknown name fails the whole line and with it the file.
	/// </summary>
	private bool ParseOperationType(string p_Token, ref OperationType p_OperationType)
	{
		switch(p_Token)
		{
		case "plus":
			p_OperationType = OperationType.Plus;
			break;
		case "minus":
			p_OperationType = OperationType.Minus;
			break;
		case "mult":
			p_OperationType = OperationType.Multiply;
			break;
		case "div":
			p_OperationType = OperationType.Divide;
			break;
		case "eq":
			p_OperationType = OperationType.Equation;
			break;
		case "frac":
			p_OperationType = OperationType.Fraction;
			break;
		case "mix":
			p_OperationType = OperationType.MultiOperator;
			break;
		case "unitconversion":
			p_OperationType = OperationType.UnitConversion;
			break;
		case "other":
			p_OperationType = OperationType.Other;
			break;
		case "decimal":
			p_OperationType = OperationType.Decimal;
			break;
		default:
			Debug.Log("Unknown operation type " + p_Token);
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// Flags are '|'-separated and trimmed; a later flag overrides an earlier one for the same
	/// condition, so "cross10|nocross10" ends as NotAllowed, and unknown flags are only warned
	/// about.
	/// </summary>
	private bool ParseFlags(string p_Token, ref QuestionDefinition p_QuestionDefinition)
	{
		//if there are no flags specified
		if (p_Token.Length == 0)
			return true;
		
		string[] tokens = p_Token.Split('|');
		
		foreach(string token in tokens)
		{
			//Sanitize
			string sanedToken = token.Trim();
			
			switch(sanedToken)
			{
			//Need to cross the tenner shield
			case "cross10":
				p_QuestionDefinition.StepOver10 = QuestionGeneratorCondition.Mandatory;
				break;
			case "nocross10":
				p_QuestionDefinition.StepOver10 = QuestionGeneratorCondition.NotAllowed;
				break;
			//Cross the 100 barrier
			case "cross100":
				p_QuestionDefinition.StepOver100 = QuestionGeneratorCondition.Mandatory;
				break;
			case "nocross100":
				p_QuestionDefinition.StepOver100 = QuestionGeneratorCondition.NotAllowed;
				break;
			case "cross10ld":
				p_QuestionDefinition.StepOver10WithLastDigits = QuestionGeneratorCondition.Mandatory;
				break;
			case "nocross10ld":
				p_QuestionDefinition.StepOver10WithLastDigits = QuestionGeneratorCondition.NotAllowed;
				break;
			//Another generator specification, use fixed data
			case "fixed":
				p_QuestionDefinition.Fixed = true;
				break;
			case "samenums":
				p_QuestionDefinition.SameNums = true;
				break;
			case "premult1by2":
				p_QuestionDefinition.Premult1by2 = true;
				break;
			case "localizequestion":
				p_QuestionDefinition.LocalizeFixedQuestionString = true;
				break;
			case "printasfrac":
				p_QuestionDefinition.PrintAsFraction = true;
				break;
			default:
				Debug.LogWarning("Skipping unknown question definition flag " + sanedToken);
				break;
			}
		}
		
		return true;
	}
	
	/// <summary>
	/// DontCare is the first member and therefore the default value, so conditions without a flag
	/// are not checked.
	/// </summary>
	private enum QuestionGeneratorCondition
	{
		DontCare,
		Mandatory,
		NotAllowed
	}
	
	/// <summary>
	/// One parsed line of the question data file; fields not set by the line keep their defaults
	/// (DontCare, false, 0, null).
	/// </summary>
	private class QuestionDefinition
	{
		//Level for the definition
		public int Level;
		//Type of the operation (plus, minus, multiplication, division, equation)
		public OperationType OperationType;
		//If problems needs to cross tenners or not
		public QuestionGeneratorCondition StepOver10;
		/// <summary>
		/// Condition on crossing a hundred, tested by DoesCross100 on the answer and the larger
		/// operand.
		/// </summary>
		public QuestionGeneratorCondition StepOver100;
		//Combined condition, the question must step over the 10 boundary, and the numbers involved have problematic regorupping
		public QuestionGeneratorCondition StepOver10WithLastDigits;
		//If this is a fixed question without any generation
		public bool Fixed;
		//If same numbers will be used for both numbers
		public bool SameNums;
		//If first number should be premultiplied with the second one in division questions
		public bool Premult1by2;
		//If fixed question string needs localizing
		public bool LocalizeFixedQuestionString;
		//Print fraction answears as fractions instead of decimals
		public bool PrintAsFraction;
		//Question format string
		public string Format;
		//Minimum and maximum expected answer, step is the requirement for answer
		public int MinAnswer;
		public int MaxAnswer;
		public int AnswerStep;
		//Minimum, maximum and step numbers for the numbers generated for the question
		public int[] MinQuestionNumbers;
		public int[] MaxQuestionNumbers;
		public int[] QuestionNumberSteps;
		//Fixed question string and answers
		public string FixedQuestion;
		/// <summary>
		/// Set only for fixed definitions; the number-range arrays are set only for generated ones.
		/// </summary>
		public string[] FixedAnswers;
		
		/// <summary>
		/// Builds a comma-joined dump for logging; the range arrays are read only for non-fixed
		/// definitions, and the fixed fields only for fixed ones.
		/// </summary>
		public override string ToString ()
		{
			List<string> tokens = new List<string>();
			tokens.Add("Level=" + Level);
			tokens.Add("OperationType=" + OperationType.ToString());
			tokens.Add("StepOver10=" + StepOver10.ToString());
			tokens.Add("StepOver10ld=" + StepOver10WithLastDigits.ToString());
			tokens.Add("StepOver100=" + StepOver100.ToString());
			tokens.Add("Fixed=" + Fixed.ToString());
			tokens.Add("Format=" + Format);

			if (!Fixed)
			{
				tokens.Add("Answer=[" + MinAnswer + "," + MaxAnswer + ":" + AnswerStep + "]");
				for (int i = 0; i < MinQuestionNumbers.Length; ++i)
				{
					tokens.Add("Number" + i + "=[" + MinQuestionNumbers[i] + "," + MaxQuestionNumbers[i] + ":" + QuestionNumberSteps[i] + "]");
				}
			}
			else
			{
				tokens.Add("Question=" + FixedQuestion);
				tokens.Add("Correct answer=" + FixedAnswers[0]);
				tokens.Add("Wrong answers=" + FixedAnswers[1] + "," + FixedAnswers[2]);
			}
			
			return string.Join(",", tokens.ToArray());
		}
	}
}
