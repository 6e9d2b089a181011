using UnityEngine;
using System.Collections;

[System.Serializable]
public class TouchPawn : MonoBehaviour {
// OBJETOS E VARIAVEIS GLOBAIS ------------------------------------------------------------------------------
	Transform radar;	// o objeto radar
	GameObject pawnObj;	// a bola selecionada
	
	Vector3 vView;	// vetor para fazer o calculo da direção da bola menos o da bola espelhada
	Vector3 screenSpace;
	Vector3 startPos;	// vetor posição inicial para fazer o calculo para a direção do vView
	float distance;	// variavel de distancia para ser usada pelo calculo da direção
	
	bool selected;	// controla se a bola foi ou não selecionada
	private float minScale = 2.0f;
	private float maxScale = 3.0f;
	float scale;	// armazena o valor da escala da bola
	float counter;	// variavel global para contar o tempo do efeito da camera e da bola espelhada

	// para a regra de quem começa na próxima rodada
	int storeRound;
	string pawnName;

	// para o scale da camera
	private float deltaScreenA;
	private float deltaScreenB;
	
	private float maxA;
	private float maxB;
	
	bool resetCamera;
	bool enableScale;
	float startF;
	float stopScale;

	// Use this, inicializando algumas variaveis globais.
	public void Start () {		
		radar = transform.Find("/Radar");	// procura o objeto com esse path
		
		deltaScreenA = Screen.width*0.05f;		// calcula area perto da tela
		deltaScreenB = Screen.width - (Screen.width*0.05f);	// calcula area perto da tela
		
		maxA = Screen.width*0.15f;				// calcula a outra area perto da tela
		maxB = Screen.width - (Screen.width*0.15f);	// calcula a outra area perto da tela
	}
// ---------------------------------------------------------------------------------------------------------
	
// ACIONA UMA SERIE DE AÇÕES, COMO SCALE, TRAJETORIA, FORÇA E EFEITOS DE ESFERA ESPELHO -----------------------
	public void Update () {
		if(Input.GetMouseButton(0)){			
			RaycastHit hit;	// armazena as informações de colisão do raio da target
			Physics.Raycast(GetComponent<Camera>().ScreenPointToRay(Input.mousePosition), out hit);
			Collider selection = hit.collider;
				
			selected = GameController.pawnSelected;
			
			// condição para setar a bola selecionada, a esfera espelho, setar o raio do centro da tela - verificar o "Radar/Radar.js"
			if(!selected && GameController.nextTurn) {
				if(selection != null && selection.tag == "Player"){
					radar.position = new Vector3(selection.transform.position.x, radar.position.y, radar.position.z);
					radar.position = new Vector3(radar.position.x, radar.position.y, selection.transform.position.z);
					
					GameController.pawnSelected = true;
					selected = true;
					
					screenSpace = Camera.main.WorldToScreenPoint(selection.transform.position);
					vView = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenSpace.z));
					startPos = vView;
					
					pawnObj = GameObject.Find(hit.collider.name);	// busca em runtime a bola selecionada
					
					stopScale = Input.mousePosition.x; // para mudar o FOV sem bugar
					enableScale = false;
					
					if(Input.mousePosition.x < maxA || Input.mousePosition.x > maxB){
						enableScale = true;	
					}
					
					// verifica se é a primeira vez que foi jogado
					if(GameController.playerCount == 0){
						GameController.playerCount = 1;
						pawnName = pawnObj.name;
					}
					
					// se não for, muda o controle para a próxima rodada
					if(pawnName != pawnObj.name) {
						GameController.playerCount = 2;
					}
				}
			}
			
			// logica para movimentar o objeto radar, controlando o posicionamento das bolas e das esferas
			if(selected){
				// calcula o vView e a distancia/escala do radar
				vView = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenSpace.z));
				distance = Vector3.Distance(radar.position, radar.position + vView - startPos);
				scale = distance/2;
				scale += minScale;
				
				// calcula os limites de tamanho
				if(scale > maxScale ) scale = maxScale;
				if(scale < minScale ) scale = minScale;
				
				// modifica a escala do radar
				radar.localScale = new Vector3(scale, radar.localScale.y, radar.localScale.z);
				radar.localScale = new Vector3(radar.localScale.x, radar.localScale.y, scale);
				
				// modifica a cor de "alerta"
				(radar.GetComponent("Renderer") as Renderer).material.SetColor("_Color", new Color(1, maxScale-scale, maxScale-scale, 1));
				radar.LookAt(new Vector3(vView.x, radar.transform.position.y, vView.z));
			}
		}
		
		// logica para acertar a bola, ja calculada a direção e força desejada, verificar o "Radar/Radar.js"
		if(selected && Input.GetMouseButtonUp(0)){
			startF = Camera.main.fieldOfView;
			
			resetCamera = true;
			counter = 0;
			
			GameController.nextTurn = false;
			GameController.pawnSelected = false;
			
			// oculta o radar/esfera espelho
			var storeRound = -50;
			radar.position = new Vector3(storeRound, radar.position.y, radar.position.z);
			radar.localScale = Vector3.one;
			(radar.GetComponent("Renderer") as Renderer).material.SetColor("_Color", Color.white);
			
			// aplica o force na bola, na direção da target/esfera espelho
			float x = (scale-2) *Mathf.Sin(Mathf.Deg2Rad * radar.eulerAngles.y);
			float y = (scale-2) *Mathf.Cos(Mathf.Deg2Rad * radar.eulerAngles.y);
			var direction = new Vector3 (-x, 0, -y);
			pawnObj.GetComponent<Rigidbody>().AddForce(direction * 130, ForceMode.Impulse);
			
			float forceX = (direction.x <= 0)?-direction.x:direction.x;
			float forceZ = (direction.z <= 0)?-direction.z:direction.z;
			float volume = (forceX <= forceZ)?forceZ:forceX;
				
			pawnObj.GetComponent<AudioSource>().volume = volume;
			(radar.GetComponent("AudioSource") as AudioSource).volume = volume;
			(radar.GetComponent("AudioSource") as AudioSource).Play();
			pawnObj.GetComponent<AudioSource>().Play();
			
			StartCoroutine(HitTest());
		}

		// reseta o valor da camera de volta para a camera padrão do unity
		if(resetCamera){
			counter += 0.05f;
			Camera.main.fieldOfView = Mathf.Lerp(startF, 87, counter);
			
			if(counter > 1) resetCamera = false;
		}
	}
// ---------------------------------------------------------------------------------------------------------
	// contador de moves usado para calcula de hit passadas
	public IEnumerator HitTest(){
		GameController.turnCount++;
		PawnControlPlayer pawnScript = pawnObj.GetComponent(typeof(PawnControlPlayer)) as PawnControlPlayer;
		yield return new WaitForSeconds(.2f);
		pawnScript.isMove = true;
	}
}
