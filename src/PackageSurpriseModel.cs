/*
 * Stores the received surprise shop list in shared NetData, or clears the stored list when none
 * arrived.
 */
using UnityEngine;
using System.Collections.Generic;

public class PackageSurpriseModel : ProtocolModel  
{
    public List<NetData.SurpriseShopData>   package_surprise;


    public override void ReceiveProcess(string request)
    {
        if (package_surprise != null)
        {
            // Assigns the list reference itself; no copy is made.
            Immortal<NetData>.instance.NetSurpriseShopList = package_surprise;
        }
        else
        {
            Immortal<NetData>.instance.NetSurpriseShopList.Clear();
        }
    }
}
