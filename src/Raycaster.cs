/*
 * Sends left clicks that miss the NGUI UI into the world as raycasts against rayLayer. A fence hit
 * selects that fence for the player bunny, and a carrot hit collects the carrot.
 */
using UnityEngine;

public class Raycaster : MonoBehaviour {

	public LayerMask rayLayer;
	
	private Ray raycast;
	private RaycastHit raycastHit;
	private BunnyRun bunnyRunScript;
	
	private float clickTimer;
	
	public float answerFrequency;
	
	private Transform bunny;
	
	// Use this for initialization
	void Start () {
		
		bunnyRunScript = GameObject.FindWithTag("Player").GetComponent<BunnyRun>();
			
		// Keeps fence answers at least two seconds apart; for example, 0.5 is raised to 2.
		if(answerFrequency<2){
			answerFrequency = 2;	
		}
		
		bunny = GameObject.FindWithTag("Player").transform;
		
	}
	
	// Update is called once per frame
	void Update () {
	
		if(UICamera.hoveredObject == null && Input.GetMouseButtonDown(0)){
			raycast = Camera.main.ScreenPointToRay(Input.mousePosition);
			
			if(Physics.Raycast(raycast, out raycastHit , Mathf.Infinity, rayLayer)){
				
								
				// A fence pick needs the cooldown to have passed, a question to be showing, and
				// the fence to be within the level's fence distance plus two units of the bunny.
				if(Time.time > clickTimer && raycastHit.transform.gameObject.layer == LayerMask.NameToLayer("Fence") && 
											Vector3.Distance(bunny.position, raycastHit.transform.position) <= (LevelStatus.Instance.GetFenceToBunnyDistance() + 2) && //mobile click fix
											LevelStatus.Instance.IsQuestionShowing ){
												
					Fence fenceScript = raycastHit.transform.GetComponent<Fence>();	
					
					fenceScript.WasSelected(bunnyRunScript.gameObject);
					
					clickTimer = Time.time + answerFrequency;
				}
				
				// Carrot clicks ignore the answer cooldown and the distance check.
				if(raycastHit.transform.gameObject.layer == LayerMask.NameToLayer("Carrot")){
					
					raycastHit.transform.GetComponent<CarrotCollect>().CarrotClicked();
				}
				
			}
			
		}
			
	}
}
