/*
 * Init spawns every child TrapSpawner whose id has trap table data and skips the others. It counts
 * how many traps share each effect name, then prefills the effect pool with twice that count, so
 * three traps sharing an effect prefill six.
 */
using UnityEngine;
using System.Collections.Generic;



public class TrapSpawnController : MonoBehaviour {
	
	TrapSpawner[] spawnList;

	
	public void Init()
	{
		Dictionary<string,int> cachingCnt=new Dictionary<string, int>();
		
		spawnList = GetComponentsInChildren<TrapSpawner>();
		for( int i=0;i<spawnList.Length;i++ )
		{
			TrapLowData.DataInfo dataInfo=LowDataMgr.GetTrapData((uint)spawnList[i].TrapSpawnID);
			if (dataInfo == null)
			{
				continue;
			}
			
			spawnList[i].Spawn(dataInfo);

			if(!cachingCnt.ContainsKey(dataInfo.trapEffect))
			{
				cachingCnt.Add(dataInfo.trapEffect,0);
			}
			cachingCnt[dataInfo.trapEffect]++;
			
		}
		foreach(KeyValuePair<string,int> data in cachingCnt)
		{
			G_GameInfo._GameInfo.FillSpawnPool(G_GameInfo._GameInfo.effectPool,data.Key,data.Value*2);
		}
	}
}
