/*
 * Routes the received products into the shared NetData instance. Store type 4 goes to the surprise
 * list and every other type to the event list. The surprise receive time is stamped afterwards.
 */
using UnityEngine;
using TinyJSON;
using System.Collections.Generic;

/// <summary>
/// 이벤트 상품 정보 요청
/// </summary>
public class EventProductModel : ProtocolModel
{
    public List<NetData.ProductInfo> products;

    public override void ReceiveProcess(string request)
    {
        var netData = Immortal<NetData>.instance;

        if (products != null)
        {
            foreach (var item in products)
            {
                if (item.store_type == 4)
                    netData.AddSurpriseProdcutInfo(item, true);
                else
                    netData.AddEventProductInfo(item, true);
            }
        }
        else
        {
            // A null list empties the surprise list and leaves the event product data untouched.
            netData.NetSurpriseProductList.Clear();
        }
        netData.SurpriseLastRecvDt = NetData.GameTimeSec;
    }
}
