using UnityEngine;
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public class NetworkConnection : MonoBehaviour

{
	
	#region VARIABLES
	
	private UdpClient server;
	private UdpClient client;
	private IPEndPoint receivePoint;
	
	private string port = "25068";
	private int listenPort=25069;
	private bool connected = false;
	private string ip = "0.0.0.0";
	//broadcast address used to announce the server
	public string ip_broadcast = "255.255.255.255";
	private string serverAddress = string.Empty;
	
	public static string status = "off";
	public static string networkMessage = "Network idle.";
	public static string networkMode = "screen";

	public Texture2D gameControlGUI;
	// the two scene name for controlling and screening
	public string titleScene = "Main";
	public string remoteScene = "Remote";
	#endregion
	
	#region MAIN METHODS


	//############
	// INITIALIZE

	//############
	public void Start ()
	{		
		DontDestroyOnLoad (this);
		CheckSettings();
	}
	
	
	//############
	// STARTUP : CLIENT
	//############
	public void LoadClient ()
	{
		// Start UDP client (the controller)
		networkMessage = "Looking for Game to control.";
		connected = false;
		client = new UdpClient(Convert.ToInt32(port));
		receivePoint = new IPEndPoint(IPAddress.Parse(ip),Convert.ToInt32(port));
		Thread receiveThread = new Thread(new ThreadStart(start_client));
		receiveThread.Start();
	}
	
	public void start_client()
	{
		//wait for the host's broadcast
		bool listening=true;
		try
		{
			while (listening)
			{
				Byte[] receiveBytes = client.Receive(ref receivePoint);
				ASCIIEncoding ascii = new ASCIIEncoding();
				serverAddress = ascii.GetString(receiveBytes);
				if (connected == true){
					serverAddress = string.Empty;
					client.Close();
					break;
				}
			}
		} catch
		{
		}
	}
	
	
	//############
	// STARTUP : SERVER
	//############
	public void start_server()
	{
		//start the UDP server
		try
		{				
			while (true)
			{
				ASCIIEncoding ascii = new ASCIIEncoding();
				Byte[] sendBytes = ascii.GetBytes(ip);
				server.Send(sendBytes,sendBytes.Length,ip_broadcast,Convert.ToInt32(port));
				System.Threading.Thread.Sleep(100);
			}
		}
		catch
		{}
	}
	
	public void stop_server()
	{
		//close the server
		Network.Disconnect();
		server.Close();
		status="off";
	}
	
	public void stop_finding()
	{
		//close the client
		serverAddress = string.Empty;
		client.Close();
		status="off";
		networkMessage="Stopped looking for Games to control.";
	}
	#endregion
	
	
	//#################
	// UPDATE
	//#################
	
	void Update(){

		switch (status)
		{
			
		case "off":			
			break;
			
		case "idle":
			if (networkMode =="screen"){
				Network.InitializeServer(32,listenPort,true);
				string myIP = Network.player.ipAddress;
				ip = myIP;
				server = new UdpClient(Convert.ToInt32(port));
				server.EnableBroadcast = true;
				receivePoint = new IPEndPoint(IPAddress.Parse(myIP),Convert.ToInt32(port));
				Thread broadcastThread = new Thread(new ThreadStart(start_server));
				broadcastThread.Start();
				status="screen";
				networkMessage="Looking for remote control.";
			}else{
				LoadClient();
				status="findScreen";
				networkMessage="Looking for game to control.";
			}

			break;
			
		case "screen":
			break;
			
		case "controller":
			break;
			
			
		case "findScreen":

			if (serverAddress != string.Empty) {
				//server found
				connected = true;
				Network.Connect (serverAddress, listenPort);	//connect after it's found
				status = "controller";				
			}
			break;
		}
	}
	
	//#################
	// TIDY UP
	//#################
	public void StopNetwork ()
	{
		if (status == "screen") {
			stop_server ();
		} else if (status == "findScreen") {
			stop_finding ();
		} else if (status == "controller") {
			Network.Disconnect ();
		}

	}
	

	// MOBILE SPECIFIC
	public void OnApplicationPause(bool pauseState) 
	{
		if(pauseState == true)
		{
			// Application paused; home button presssed.
			Debug.Log("OnApplicationPause: pressed home button");
			StopNetwork ();
		}
		else
		{
			// Application resumed after pause
			Debug.Log("OnApplicationPause: resumed after pause");
		}
	}
	
	//#################
	// SETTINGS
	//#################
	public void CheckSettings(){
		//before we do anything, lets see if we've got a connection to wifi

		bool isConnected = false;
			
		// Show reachability of internet		
		networkMode = "screen";
		if (iPhoneSettings.internetReachability == iPhoneNetworkReachability.ReachableViaLocalAreaNetwork ) {
			
			isConnected = true;
		}
		
		if (!iPhoneSettings.model.StartsWith("iPad")) networkMode = "controller";
		if (isConnected == false) {
			networkMessage = "Please check your local WiFi is on.";
		}
	}

	//#################
	// GUI
	//#################
	public void OnGUI()
	{
		GUI.Label(new Rect(10, 10, 300, 30), networkMessage);
		if (GUI.Button(new Rect(10, 40, 64, 64), gameControlGUI)) {
			if (status == "off") status = "idle";
			else StopNetwork ();
		}
	}

	//#################
	//MESSAGES
	//#################

	public void OnPlayerDisconnected()
	{
		Debug.Log ("UDP: OnPlayerDisconnected");
		// kick back to start the screen application
		networkMessage="Looking for remote control.";
		status="screen";
		
	}

	public void OnApplicationQuit()
	{
		StopNetwork ();
	}

	public void OnFailedToConnect(NetworkConnectionError info){
		networkMessage="Failed to connect.";
	}

	public void OnConnectedToServer()
	{
		//successfull connection, jam as controller

 		networkMessage="Connected to Game.";
		
		if (Application.loadedLevelName != remoteScene)
			Application.LoadLevel(remoteScene);
		
	}

	
	public void OnPlayerConnected(NetworkPlayer whichPlayer)
	{
		//whichPlayer id is allocated
		networkMessage = "Connected to Controller.";
	}
	
	public void OnPlayerDisconnected(NetworkPlayer whichPlayer)
	{
		//whichPlayer id is no longer allocated
		networkMessage = "Controller disconnected.";
	}
	
	// DISCONNECT
	// disconnect called from both sides, called thank to OnApplicationQuit if pressed quit
	public void OnDisconnectedFromServer(NetworkDisconnection info)
	{		
		if (Network.isServer){
			//the device was the server
			networkMessage="Game returned to local control.";
		}else{
			if (info == NetworkDisconnection.LostConnection){
				networkMessage="Lost connection to Game.";
			}else{
				networkMessage="Disconnected from Game.";
			}
			
			if (Application.loadedLevelName == remoteScene)
				Application.LoadLevel(titleScene);
			
			status="off";
		}

	}	
}
