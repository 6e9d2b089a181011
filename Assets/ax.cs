using System;
using UnityEngine;


[Serializable]
public partial class ax : MonoBehaviour
{
	 public void ButtonDisconnect(){ 
	
		Network.Disconnect(); 
		
		MasterServer.ClearHostList();
		
		Application.LoadLevel("MainMenu");
		
	} 
}
