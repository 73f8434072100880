// Stand-in for the ad service: no network, it prints what it is asked for. sound_and_backgr and
// levelScript reach it by SendMessage on the sound manager's object.
using System;
using UnityEngine;

public class adService : MonoBehaviour
{
	void RequestInterstitial() { Console.WriteLine("ad requested"); }

	void ShowInterstitial() { Console.WriteLine("ad shown"); }
}
