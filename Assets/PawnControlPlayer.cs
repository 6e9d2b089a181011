using UnityEngine;
using System.Collections;

/// <summary>
/// Tracks the player's ball. It adds to pMoveCount while the ball moves, and a drop onto the table
/// raises a fault and a penalty.
/// </summary>
[System.Serializable]
public class PawnControlPlayer : MonoBehaviour {
// FX com objetos para a bola ser destruida e seus sons ------------------------------------------------------
	public GameObject FX;
	public AudioClip fxSlide;
	public AudioClip fxHitted;
	public AudioClip fxDropped;
// -----------------------------------------------------------------------------------------------------------
	// variaveis para calcular a distancia
	public bool isMove;
	public bool wasCounted;
	bool wasFault;
	bool destroy;
	
	// contador para as penalidades na vez do jogador, caso ele seja burro
	bool dumbCounted;
	
	bool enemyCalc;
	
	// variaveis de audio
	float forceX;
	float forceY;
	float forceZ;
	float volume;
	
	// variaveis globais
	GameController gController;
	AudioSource aud;
	
	// initializa as variaveis globais
	public void Start () {
		gController = Camera.main.GetComponent(typeof(GameController)) as GameController;	// variavel global
		aud = GetComponent("AudioSource") as AudioSource;
	}
	
// REGRAS DE COLLISION, SÓ FAZ ALGO SE O JOGO ESTIVER RODANDO ------------------------------------------------
	public IEnumerator OnCollisionEnter (Collision collision) {	// chama a função das particulas baseado na velocidade da target
		
		if(GameController.startGame){
			if(collision.gameObject.tag == "Player")	// toca audio de bola atingida
				PlayAudio(fxHitted, 15);
			
			if(collision.gameObject.name == "Board")	// toca audio de bola com board
				PlayAudioV(fxDropped, 10);
			
			// A hit from a pawn or player ball marks this ball as moving. wasCounted keeps one
			// motion from raising pMoveCount twice.
			if(collision.gameObject.tag == "Pawn" || collision.gameObject.tag == "Player"){	// calcula os moves de bolas atigindas
				isMove = true;
				
				if(!wasCounted){
					GameController.pMoveCount ++;
					wasCounted = true;
				}
			}
			
			if(collision.gameObject.tag == "Table"){	// toca audio de bola na mesa
				PlayAudioV(fxDropped, 15);
				destroy = true;
				
				// calculos para penalidade ao jogador burro é burro
				if(!dumbCounted) {
					dumbCounted = true;
					gController.playerDumb ++;
				}
				
				// reseta os move, hit calc, etc
				isMove = false;
				
				// The fault is raised once. A ball still counted as moving is removed from
				// pMoveCount, so the count does not wait on a ball leaving play.
				if(!wasFault) {
					wasFault = true;
					GameController.fault = true;
					GameController.startCalc = true;
					if(wasCounted) GameController.pMoveCount --;
				}
				
				// Left true so a hit during the destroy delay cannot count this ball again.
				wasCounted = true;
				
				if(collision.gameObject.name == "Wall")	// destroi bolas que acertaram a parede com velocidade alta, causando lag
					Destroy(gameObject);

				yield return new WaitForSeconds(.5f);	// tempo de delay para destruir a bola e ativar o FX de particula
				
				Instantiate(FX, transform.position, Quaternion.identity);
				Destroy(gameObject);	// fim da função
			}
		}
	}
// -----------------------------------------------------------------------------------------------------------
	// regras para resetar os calculos e percepção de parada
	public void Update () {
		
		if(isMove){	// regra para quem for o dono, não ser a ultima jogada da FASE
			if(!wasCounted) {
				GameController.pMoveCount ++;
				wasCounted = true;
			}
			
			// destroy keeps a falling ball from ending the move and starting the calculation
			// early.
			if(!destroy)
				if(GetComponent<Rigidbody>().velocity.x == 0)
					if(GetComponent<Rigidbody>().velocity.z == 0) {
						isMove = false;
						if(wasCounted) {
							GameController.pMoveCount --;
							wasCounted = false;
						}
						// Only reached after this ball stops on both horizontal axes.
						GameController.startCalc = true;	// começa o calculo
						aud.clip = fxSlide;	// toca audio de deslize novamente
					}
		}
	}
// ---------------------------------------------------------------------------------------------------------
	// função que calcula o volume e toca o sound FX recebido
	public void PlayAudio (AudioClip aClip, int divider) {
		// Volume is the larger horizontal speed over divider, e.g. speed 4.5 on z with divider 15
		// gives 0.3.
		forceX = (GetComponent<Rigidbody>().velocity.x <= 0)?-GetComponent<Rigidbody>().velocity.x:GetComponent<Rigidbody>().velocity.x;
		forceZ = (GetComponent<Rigidbody>().velocity.z <= 0)?-GetComponent<Rigidbody>().velocity.z:GetComponent<Rigidbody>().velocity.z;
		volume = (forceX <= forceZ)?forceZ:forceX;
		
		aud.volume = volume/divider;
		aud.PlayOneShot(aClip);
	}
	
	// função que calcula o volume e toca o sound FX recebido, usando a velocidade vertical
	public void PlayAudioV (AudioClip aClip, int divider) {
		forceY = (GetComponent<Rigidbody>().velocity.y <= 0)?-GetComponent<Rigidbody>().velocity.y:GetComponent<Rigidbody>().velocity.y;
		volume = forceY;
		
		aud.volume = volume/divider;
		aud.PlayOneShot(aClip);
	}
// -----------------------------------------------------------------------------------------------------------
}
