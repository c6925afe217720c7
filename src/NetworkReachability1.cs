/*
 * Shows the network state in a Text label. Each frame, Update reads Unity's internetReachability
 * and combines it with the result of a one-time ping coroutine started in Start. counterReachable
 * holds the link type (1 none, 2 carrier, 3 LAN), and counterConnectivity holds the ping result (1
 * answered, 2 timed out, 0 pending). Together they choose the label text and networkvalue 11, 12
 * or 13. GetIP is a separate static helper that resolves a host name.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System.Net;
using System.Net.Sockets;

public class NetworkReachability1 : MonoBehaviour
{
	public static NetworkReachability1 instance;
    private string m_ReachabilityText;
    private string internerConnectivity;
    private string internetAvailableText;

	int counterReachable;
	int counterConnectivity;

    public Text networkStatus;

	 /// <summary>
	 /// The values mean 11 for no link, 12 for a link whose ping timed out, and 13 for a link whose
	 /// ping answered. It stays 0 while a link exists and the ping is still pending.
	 /// </summary>
	 internal int networkvalue;

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Checks the Ping once per frame. isDone with a time of 0 or more counts as reachable, and
    /// more than 10 seconds of level time without it counts as no network. Start runs it once, so
    /// counterConnectivity keeps that first result.
    /// </summary>
    internal IEnumerator CheckConnection(string url)
    {
        // Start time.
        float startTime = Time.timeSinceLevelLoad;

        // Check connectivity.
        Ping ping = new Ping(url);

        // Continue to ping while connection hasn’t resolved, and below alloted time.
        while (true)
        {
            internetAvailableText = "Checking network...";
            // Able to ping (a failed ping is done with a time of -1).
            if (ping.isDone && ping.time >= 0)
            {
                internetAvailableText = "Network available.";
                counterConnectivity = 1;
                Debug.Log("internetavailable" + internetAvailableText);
                break;
            }
            // Timed out.
            if (Time.timeSinceLevelLoad - startTime > 10f)
            {
                internetAvailableText = "No network.";
                counterConnectivity = 2;
                Debug.Log("internetavailable" + internetAvailableText);
                break;
            }

            // Wait until next frame.
            yield return new WaitForEndOfFrame();
        }
    }

    void Start()
    {
        // Start the coroutine to check if we have internet connectivity.
        StartCoroutine(CheckConnection("8.8.8.8"));
    }


    void Update()
    {
        // Check if internet connection available.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            m_ReachabilityText = "Not Reachable.";
            counterReachable = 1;
        }
        // Check if there is connection via carrier data network.
        else if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
        {
            m_ReachabilityText = "Reachable via carrier data network.";
            counterReachable = 2;
        }
        // Check if there is connection via a Wi-Fi or local area network.
        else if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
        {
            m_ReachabilityText = "Reachable via Local Area Network.";
            counterReachable = 3;
        }

		// No link always wins, whatever the ping says. For example, Wi-Fi (3) with an answered
		// ping (1) gives the reachable text and 13. With a pending ping (0), neither inner branch
		// runs and the label keeps its previous text.
		if(counterReachable == 1)
		{
            networkStatus.text = "No internet Connection...";
			networkvalue = 11;
        }
        else
        {
			if(counterReachable == 2 || counterReachable == 3)
			{
				if(counterConnectivity == 2)
				{
					networkStatus.text= "Network Connected but not reachable..";
					networkvalue = 12;
				}
			}
			if(counterReachable == 2 || counterReachable == 3)
			{
				if(counterConnectivity == 1)
				{
					networkStatus.text= "Network Connected and Reachable..";
					networkvalue = 13;
				}
			}
        }		
    }

    /// <summary>
    /// Method for finding the IP of a domain
    /// </summary>
    /// <param name="url">The URL we want to find the IP of</param>
    /// <returns></returns>
    public static string GetIP(string url)
    {
        url = url.Replace("http://", string.Empty);
        url = url.Replace("https://", string.Empty);
        int slashIndex = url.IndexOf("/");
        if (slashIndex >= 0)
        {
            url = url.Substring(0, slashIndex);
        }
        try
        {
            IPHostEntry hostEntry = Dns.GetHostEntry(url);
            if (hostEntry.AddressList.Length > 0)
            {
                return hostEntry.AddressList[0].ToString();
            }
        }
        catch
        {
            Debug.Log("Could not get IP for URL " + url);
        }
        //If we didn't find an IP, return null
        return null;
    }
}
