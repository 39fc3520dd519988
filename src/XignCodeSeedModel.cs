/*
 * Stores the received seed string in the shared NetData instance, unchanged.
 */
using UnityEngine;

public class XignCodeSeedModel : ProtocolModel  
{
    private string  xigncode_seed;


    public XignCodeSeedModel()
    {
    }


    public override void ReceiveProcess(string request)
    {   
        Immortal<NetData>.instance.XignCodeSeed = xigncode_seed;
    }
}
