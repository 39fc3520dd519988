/*
 * Stores won minus one in the static SelectIdx; won 3 gives 2.
 */
using UnityEngine;

public class BuildPray : ProtocolModel
{
    private int won = 0;
    public static int SelectIdx = 0;
    public override void ReceiveProcess(string request)
    {
        SelectIdx = won - 1;
        
    }
}
