// Stand-in for the cross-promotion plug-in (CrossPromotion): no network; prints what it is asked.
using System;

public class CrossPromotion : UnityEngine.MonoBehaviour
{
    public void showCPIcon () => Console.WriteLine ("CrossPromotion: icon shown");

    public void hideCPIcon () => Console.WriteLine ("CrossPromotion: icon hidden");

    public void showCPInterstatial () => Console.WriteLine ("CrossPromotion: interstitial");
}
