/*
 * Test scene script that labels eighteen buttons 1 to 18 and wires up their clicks. Every click is
 * logged, and only button 1 also sends an HTTP request and logs its result.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using ElsaDex;

public class ZLocalTest : MonoBehaviour {
    private static Action<bool, string> exl;
	// Use this for initialization
	void Start () {  
        for (int i = 1; i <= 18; i++)
        {
            // Copies the loop counter so that each listener captures its own button number.
            int index = i;
            Text tex = this.transform.Find("btnList/btnInit (" + index+ ")/Text").GetComponent<Text>();
            tex.text = i.ToString();
            
            var theButton = this.transform.Find("btnList/btnInit (" + index + ")").GetComponent<Button>();
            theButton.onClick.AddListener(() => onClick(index));
        }
	}

    void onClick(int buttonID)
    {
        Debug.Log(buttonID.ToString());

        if (buttonID == 1)
        {

            this.MakeHTTPRequest("http://iap-demo.example/v1/iap/verify_iap", "tttest",  
            delegate (bool result, string message) { Debug.Log("server set user properties return :" + result + " with message: " + message); }
           );
        }
    }
    private void testIosVerification()
    {
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    public void MakeHTTPRequest(string url, string param, Action<bool, string> onRequestResult)
    {
        // The request runs as a coroutine owned by this component, so it stops if this GameObject
        // is deactivated or destroyed.
        StartCoroutine(new ElsaDex.ZNetworkHttpRequest(url, param, false, onRequestResult, 60).DoRequest());
    }
}
