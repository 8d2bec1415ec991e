/*
 * Shows one multiple-choice answer on a fence and reacts when a bunny picks it. InitializeFence
 * picks one of three text meshes (plain, simple fraction or mixed number) by the shape of the
 * answer text. It also points the linked waypoint at a jump or a fail run depending on
 * correctness. WasSelected routes AI and player bunnies to that waypoint, and only a player choice
 * goes on to WasSelectedByPlayer, which scores through LevelStatus, recolours the fence, plays
 * feedback and toggles the disabled signs through the parent's FenceDisabled. The static
 * playerSelectedFence is shared by every fence, so only the latest choice keeps its colour.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public class Fence : MonoBehaviour
{
    public Answer answer;
    public GameObject waypoint;
	public FenceDisabled fenceDisabledScript;
	/// <summary>
	/// Shared by all fences; holds the last fence the player picked so its highlight can be reset
	/// to white when another one is picked.
	/// </summary>
	public static GameObject playerSelectedFence;

    void Start ()
    {
        // Taken from the parent, so every fence under the same parent shares one FenceDisabled; it
        // may be null, which WasSelectedByPlayer checks before use.
        fenceDisabledScript = transform.parent.GetComponent<FenceDisabled>();

        if (waypoint == null) {
            Debug.LogWarning("Fence: Waypoint is not specified.", this);
        } else if (waypoint.GetComponent<Waypoint>().waypointState != WaypointState.Fence) {
            Debug.LogWarning("Fence: Waypoint is not marked with Fence-state.", this);
        }
    }

    /// <summary>
    /// Splits on slashes and spaces and drops the empty pieces left by adjacent separators, so
    /// "3/4" gives ["3","4"] and "1 2/3" gives ["1","2","3"].
    /// </summary>
    string[] parseAnswerElements(string answerText)
    {
        List<string> elements = new List<string>();
        string[] splitParts = answerText.Split(new char[] { '/', ' ' });
        foreach (string part in splitParts) {
            if (part.Length > 0) {
                elements.Add(part);

            }
        }
        return elements.ToArray();
    }

    /// <summary>
    /// Must run before WasSelected, since it stores the answer that scoring reads and sets the
    /// waypoint event the bunny follows.
    /// </summary>
    public void InitializeFence(Answer p_Answer)
    {
        // simple "fraction" answer, split it
        if (p_Answer.answerText.Contains("/")) {
            string[] parts = parseAnswerElements(p_Answer.answerText);
            // Two pieces means a plain fraction; any other count is shown as a mixed number built
            // from the first three pieces.
            if (parts.Length == 2) {
                // simple fraction

                // show the fractions mesh
                GameObject fractionMesh = gameObject.FindChildRecursive("FractionAnswer");
                fractionMesh.SetActive(true);
                gameObject.FindChildRecursive("Answer").SetActive(false);
                gameObject.FindChildRecursive("MixedAnswer").SetActive(false);

                fractionMesh.FindChildRecursive("Numerator").GetComponent<TextMesh>().text = parts[0];
                fractionMesh.FindChildRecursive("Denumerator").GetComponent<TextMesh>().text = parts[1];
            }
            else {
                // 2 + fraction/fraction
                GameObject mixedMesh = gameObject.FindChildRecursive("MixedAnswer");
                mixedMesh.SetActive(true);
                gameObject.FindChildRecursive("Answer").SetActive(false);
                gameObject.FindChildRecursive("FractionAnswer").SetActive(false);

                string[] fractionTokens = Regex.Split(p_Answer.answerText, @"\D+");

                mixedMesh.FindChildRecursive("WholePart").GetComponent<TextMesh>().text = parts[0];
                mixedMesh.FindChildRecursive("Numerator").GetComponent<TextMesh>().text = parts[1];
                mixedMesh.FindChildRecursive("Denumerator").GetComponent<TextMesh>().text = parts[2];
            }
        }
        else {
            // some other answer
            gameObject.FindChildRecursive("FractionAnswer").SetActive(false);
            gameObject.FindChildRecursive("MixedAnswer").SetActive(false);

            TextMesh answerMesh = gameObject.FindChildRecursive("Answer").GetComponent<TextMesh>();

            answerMesh.text = p_Answer.answerText;

            // Shrinks the font as the text grows: under 5 characters gives 0.2, lengths 5 to 8
            // give 0.16, 0.14, 0.12 and 0.11, and 9 or more gives 0.1. For example, "12.5" (length
            // 4) gets 0.2.
            if (p_Answer.answerText.Length < 5)
                answerMesh.characterSize = 0.2f;
            else if (p_Answer.answerText.Length == 5)
                answerMesh.characterSize = 0.16f;
            else if (p_Answer.answerText.Length == 6)
                answerMesh.characterSize = 0.14f;			
			else if (p_Answer.answerText.Length == 7)
				answerMesh.characterSize = 0.12f;
			else if (p_Answer.answerText.Length == 8)
				answerMesh.characterSize = 0.11f;
            else
				answerMesh.characterSize = 0.1f;

        }

        answer = p_Answer;

        // A correct answer makes its waypoint a jump over the fence; a wrong one sends the bunny
        // back with a fail run.
        if (waypoint != null) {
            Waypoint wpScript = waypoint.GetComponent<Waypoint>();
            if (p_Answer.isCorrect) {
                wpScript.waypointEvent = WaypointEvent.JumpOverFence;
                wpScript.waypointAnimation = BunnyAnimations.Jump;
            }
            else {
                wpScript.waypointEvent = WaypointEvent.ReturnToPrevious;
                wpScript.waypointAnimation = BunnyAnimations.FailRun;
            }
        }
        else {
            Debug.LogError("Fence's waypoint-refernce is not set! " + gameObject, this);
        }
    }

    // new functionality: player is driving, AI will wait if waypoint is blocked
    public void WasSelected(GameObject p_Caller)
    {
        // An AI bunny takes the fence waypoint only when it is waiting for an action, and it is
        // never scored. A player bunny is scored either when it was waiting or when
        // SetupActionWaypoint accepts the waypoint.
        BunnyRun myBunnyRunScript = p_Caller.GetComponent<BunnyRun>();
        if (myBunnyRunScript.IsAIBunny()) {
            // AI
            if (myBunnyRunScript.ShouldWaitForAction())
                myBunnyRunScript.FenceWaypoint(waypoint);
        }
        else {
            // Player

            if (myBunnyRunScript.ShouldWaitForAction()) {
                myBunnyRunScript.FenceWaypoint(waypoint);
                WasSelectedByPlayer();
            }
            else if (myBunnyRunScript.SetupActionWaypoint(waypoint.GetComponent<Waypoint>()))
                WasSelectedByPlayer();
        }
    }

    // color changes, sound
    private void WasSelectedByPlayer()
    {
        // Resets the previous choice's second material to white before this fence becomes the
        // selected one; material index 1 is the one recoloured throughout.
        if (Fence.playerSelectedFence != null)
        {
            Fence.playerSelectedFence.renderer.materials[1].color = Color.white;
        }
        Fence.playerSelectedFence = gameObject;

        if (answer.isCorrect)
        {
            LevelStatus.Instance.PlayerAnsweredRight(answer.operationType);
        }
        else
        {
            LevelStatus.Instance.PlayerAnsweredWrong(answer.operationType);
        }

        // instantiate "answerParticleEffect" from Resources if not null
        if (answer.isCorrect)
        {
            // A single particle object is kept on LevelStatus: it is created at this fence the
            // first time, then moved to each later correct fence and replayed.
            GameObject rightAnswer = LevelStatus.Instance.rightAnswerObjectInstance;
            if (rightAnswer == null)
            {
                LevelStatus.Instance.rightAnswerObjectInstance = (GameObject)GameObject.Instantiate(LevelStatus.Instance.rightAnswerObject, transform.position, Quaternion.identity);
                rightAnswer = LevelStatus.Instance.rightAnswerObjectInstance;
            }
            else
            {
                rightAnswer.transform.position = transform.position;
            }

            ParticleSystem myParticleSystem = rightAnswer.GetComponent<ParticleSystem>();
            myParticleSystem.Play();

            Fence.playerSelectedFence.renderer.materials[1].color = Color.green;
            Framework.SoundManager.Play("CorrectAnswer");
            // The event name joins the map number, the level number passed through AddLeadingZero,
            // and the result.
            GA.API.Design.NewEvent("Answer:Map" + BMR2_GameManager.Instance.CurrentMapNumber 
                                   + ":Level" + BMR2_GameManager.Instance.CurrentLevelNumber.AddLeadingZero() + ":Right");
            // A right answer hides the disabled signs of the fences under this parent; a wrong one
            // shows them.
            if (fenceDisabledScript != null)
            {
                fenceDisabledScript.EnableFences();
            }
        }
        else if (!answer.isCorrect)
        {
            Fence.playerSelectedFence.renderer.materials[1].color = Color.red;
            Framework.SoundManager.Play("WrongAnswer");
            GA.API.Design.NewEvent("Answer:Map" + BMR2_GameManager.Instance.CurrentMapNumber
                                   + ":Level" + BMR2_GameManager.Instance.CurrentLevelNumber.AddLeadingZero() + ":Wrong");
            if (fenceDisabledScript != null)
            {
                fenceDisabledScript.DisableFences();
            }
		}
	}
}
