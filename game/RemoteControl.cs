/*
 * Carries controller traffic over the legacy network. On a client, Update packs the tilt, grab and
 * rotate codes and the touch state into a colon-separated string and sends it to the server only
 * when it changes. It also sends a throttled ButtonPressed whose ID follows the server's status.
 * On the server, Update sends the game's status and menu as one string whenever that string
 * changes or a player connects. RemoteInput and ServerInfo split these strings back into fields,
 * and the connection callbacks keep the status text current.
 */
using UnityEngine;
using System;
using UnityScript.Lang;

[System.Serializable]
public class RemoteControl : MonoBehaviour {
	
	public string inputData;
	
	private string lastInputData;
	
	public string status;
	
	public int grabID;
	
	public int rotateID;
	
	public float accelY;
	
	public bool crouch;
	
	private GameControl gameControl;
	
	private string lastServerData;
	
	private string serverData;
	
	public string serverMenu;
	
	public int serverStatus;
	
	public int buttonID;
	
	public int buttonState;
	
	private float buttonTimer;
	
	public GUIStyle hintStyle;
	
	private string hintText;
	
	private float hintTimer;
	
	private float hintY;
	
	private float hintDelta;
	
	private bool hideHint;
	
	private string myMessage;
	
	public virtual void Awake () {
		DontDestroyOnLoad(this);
		useGUILayout = false;
	}
	
	public virtual void Start () {
		gameControl = (GameControl)FindObjectOfType(typeof(GameControl));
	}
	
	public virtual void Update () {
		if (Network.peerType == NetworkPeerType.Client) {
			// Rounds tilt to two decimals so that sensor noise below 0.005 does not produce a new
			// message; for example, 0.1234 becomes round(12.34) / 100 = 0.12.
			var roundedAccel = Mathf.Round(Input.acceleration.x * 100) / 100f;
			if (gameControl.inverted) {
				roundedAccel = -roundedAccel;
			}
			// The format is accel:grab:rotate:touch, for example "0.12:1:10:1". RemoteInput reads
			// the fields in this order.
			inputData = string.Empty + roundedAccel + ":" + grabID + ":" + rotateID;
			if (Input.GetMouseButton(0)) {
				inputData = inputData + ":1";
			}
			else {
				inputData = inputData + ":0";
			}
			if (inputData != lastInputData) {
				networkView.RPC("RemoteInput", RPCMode.Server, inputData);
			}
			lastInputData = inputData;
			// Seconds since the last press was sent. A held button fires again only once more than
			// one second has passed, because each send resets the timer.
			var buttonTime = Time.realtimeSinceStartup - buttonTimer;
			// A serverStatus of 1 selects button 0 and any other value selects button 1.
			// RemoteButtonControl also uses buttonID to choose its texture.
			if (serverStatus == 1) {
				buttonID = 0;
				if (buttonState == 1 && buttonTime > 1) {
					buttonTimer = Time.realtimeSinceStartup;
					networkView.RPC("ButtonPressed", RPCMode.Server, buttonID);
				}
			}
			else {
				buttonID = 1;
				if (buttonState == 1 && buttonTime > 1) {
					buttonTimer = Time.realtimeSinceStartup;
					networkView.RPC("ButtonPressed", RPCMode.Server, buttonID);
				}
			}
		}
		else {
			if (Network.peerType == NetworkPeerType.Server) {
				serverData = string.Empty + gameControl.status + ":" + gameControl.menu;
				if (lastServerData != serverData) {
					networkView.RPC("ServerInfo", RPCMode.Others, serverData);
					lastServerData = serverData;
				}
			}
		}
	}
	
	[RPC]
	public virtual void ServerInfo (string text) {
		var data = text.Split(':');
		// With fewer than two fields, the previous status and menu are kept.
		if (data.Length >= 2) {
			serverStatus = UnityBuiltins.parseInt(data[0]);
			serverMenu = data[1];
		}
	}
	
	[RPC]
	public virtual void ButtonPressed (int whichButton) {
		// While the game's status is 1, a press pauses the game by setting status to 0 and menu to
		// "pause"; otherwise it only raises remoteButtonPressed.
		if (gameControl.status == 1) {
			gameControl.menu = "pause";
			gameControl.status = 0;
		}
		else {
			gameControl.remoteButtonPressed = true;
		}
	}
	
	[RPC]
	public virtual void RemoteInput (string text) {
		inputData = text;
		var data = inputData.Split(':');
		// A message with fewer than four fields leaves all values unchanged. Any fourth field
		// other than "1" clears crouch.
		if (data.Length >= 4) {
			accelY = UnityBuiltins.parseFloat(data[0]);
			grabID = UnityBuiltins.parseInt(data[1]);
			rotateID = UnityBuiltins.parseInt(data[2]);
			if (data[3] == "1") {
				crouch = true;
			}
			else {
				crouch = false;
			}
		}
	}
	
	public virtual void OnPlayerConnected () {
		status = "screen";
		lastServerData = string.Empty;
	}
	
	public virtual void OnPlayerDisconnected () {
		status = "off";
	}
	
	public virtual void OnConnectedToServer () {
		status = "controller";
	}
	
	public virtual void OnDisconnectedFromServer () {
		status = "off";
	}
	
	public virtual void Main () {
	}
	
	/// <summary>
	/// Grab and rotate start at 10, the pads' no-touch code. The server data starts at "0:none", so
	/// nothing is sent until the game's status or menu differs from 0 and "none".
	/// </summary>
	public RemoteControl () {
		inputData = string.Empty;
		lastInputData = string.Empty;
		status = "off";
		grabID = 10;
		rotateID = 10;
		lastServerData = "0:none";
		serverData = "0:none";
		serverMenu = "none";
		hintText = string.Empty;
		hintY = -60;
		myMessage = "Network idle.";
	}
	
}
