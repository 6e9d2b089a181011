/*
 * Disconnects from the network, clears the master-server host list and loads MainMenu.
 */
using System;
using UnityEngine;


[Serializable]
public class DisconnectButton : MonoBehaviour
{
	 public void ButtonDisconnect(){ 
	
		Network.Disconnect(); 
		
		MasterServer.ClearHostList();
		
		Application.LoadLevel("MainMenu");
		
	} 
}
