using UnityEngine;
using System.Collections;

/// <summary>
/// Per-ball bookkeeping for an enemy ball. It changes the static counters in GameController, so
/// each moveCount increment here must be matched by a decrement.
/// </summary>
[System.Serializable]
public class PawnControlEnemy : MonoBehaviour {
// FX com objetos para a bola ser destruida e seus sons ------------------------------------------------------
	public GameObject FX;
	public AudioClip fxHitted;
	public AudioClip fxDroped;
// -----------------------------------------------------------------------------------------------------------
	// variaveis
	bool isCollide;
	bool destroy;
	bool destroyed;
	
	// variaveis para calcular a distancia
	bool wasCounted;
	bool oneMove;
	bool isTable;
	
	// variaveis de audio
	float forceX;
	float forceY;
	float forceZ;
	float volume;
	AudioSource aud;
	
	// variaveis globais
	GameController gController;
	
	// initializa as variaveis globais
	public void Start () {
		aud = GetComponent("AudioSource") as AudioSource;
		gController = Camera.main.GetComponent(typeof(GameController)) as GameController;
	}
	
// REGRAS DE COLLISION, SÓ FAZ ALGO SE O JOGO ESTIVER RODANDO ------------------------------------------------
	// chama a função das particulas, vê se bolas foram jogadas na mesa, calcula as bolas para a moveCount
	public IEnumerator OnCollisionEnter (Collision collision) {	
		if(GameController.startGame){
			
			if(collision.gameObject.tag == "Player")	// toca audio de bola atingida
				PlayAudio(fxHitted, 15);
			
			if(collision.gameObject.name == "Board")	// toca audio de bola com board
				PlayAudioV(fxDroped, 10);
				
			// The ball is counted at most once per motion. FixedUpdate clears wasCounted when it
			// stops, so it can be counted again on its next move.
			if(!wasCounted) {
				GameController.moveCount ++;
				wasCounted = true;
			}
			
			// destroyed stops a second table contact during the half-second delay from scoring 100
			// again.
			if(collision.gameObject.tag == "Table" && !destroyed){	// toca audio de bola na mesa
				PlayAudioV(fxDroped, 15);
                GameController.score += 100;

				destroy = true;
				
				if (GameController.score >= 10000)
					Social.ReportProgress (Globals.achievement_so_why_do_we_need_points, 100.0f, (bool result) => {
						if (result)
							Debug.Log("Successfully reported achievement progress");
						else
							Debug.Log("Failed to report achievement");
					});
				
				// Runs once per ball. The dropped ball leaves moveCount here because it will not
				// come to rest on the board, and FixedUpdate ignores it from now on.
				if(!isTable){
					tag = "Droped";
					GameController.collide = true;
					GameController.maxCombo ++;
					GameController.moveCount --;
					
					isCollide = false;
					isTable = true;
				}

				if(collision.gameObject.name == "Wall")	// destroi bolas que acertaram a parede com velocidade alta, causando lag
					Destroy(gameObject);
					
				destroyed = true;
				
				// The half-second wait lets the drop sound play before the effect spawns and the
				// ball is removed.
				yield return new WaitForSeconds(.5f);
				
				Instantiate(FX, transform.position, Quaternion.identity);
				Destroy(gameObject);
			}
		}
		
		// Checked even when startGame is false.
		if(collision.gameObject.name == "PawnBoard") Destroy(gameObject);	// destroi bolas que acertaram o centro da board
	}
// ---------------------------------------------------------------------------------------------------------
	// contador para saber se as bolas estão em movimento, sendo usada também as variaveis de controle da função OnCollisionEnter
	public void FixedUpdate () {
		if(GetComponent<Rigidbody>().velocity.x != 0 || GetComponent<Rigidbody>().velocity.z != 0 && !oneMove) {
			if(!wasCounted && GameController.startGame) {
				GameController.moveCount ++;
				wasCounted = true;
			}
			isCollide = true;
			oneMove = true;
		}
			
		// When a moving ball rests on both horizontal axes, its move is taken back and the flags
		// reset for the next motion.
		if(isCollide && !isTable && !destroy)
			if(GetComponent<Rigidbody>().velocity.x == 0)
				if(GetComponent<Rigidbody>().velocity.z == 0) {
					if(GameController.startGame) GameController.moveCount --;
					isCollide = false;
					oneMove = false;
					wasCounted = false;
				}
	}
// ---------------------------------------------------------------------------------------------------------
	// função que calcula o volume e toca o sound FX recebido
	public void PlayAudio (AudioClip aClip, int divider) {
		// Volume is the larger horizontal speed over divider, e.g. velocity (-3, 0, 1.5) with
		// divider 15 gives 3/15 = 0.2.
		forceX = (GetComponent<Rigidbody>().velocity.x <= 0)?-GetComponent<Rigidbody>().velocity.x:GetComponent<Rigidbody>().velocity.x;
		forceZ = (GetComponent<Rigidbody>().velocity.z <= 0)?-GetComponent<Rigidbody>().velocity.z:GetComponent<Rigidbody>().velocity.z;
		volume = (forceX <= forceZ)?forceZ:forceX;
		
		aud.volume = volume/divider;
		aud.PlayOneShot(aClip);
	}
	
	// função que calcula o volume e toca o sound FX recebido, usando a velocidade vertical
	public void PlayAudioV (AudioClip aClip, int divider) {
		// Only vertical speed counts, e.g. a fall at -5 with divider 10 gives volume 0.5.
		forceY = (GetComponent<Rigidbody>().velocity.y <= 0)?-GetComponent<Rigidbody>().velocity.y:GetComponent<Rigidbody>().velocity.y;
		volume = forceY;
		
		aud.volume = volume/divider;
		aud.PlayOneShot(aClip);
	}
// ---------------------------------------------------------------------------------------------------------
}
