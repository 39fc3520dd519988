/*
 * Attaches physics and navigation components and extra effect models to a unit's transform.
 * SetupStandardComponent adds a Rigidbody, a BoxCollider and a NavMeshAgent, each only when the
 * object lacks that component. SetupExtraModels reads a dummy table row by id. For each of the
 * row's five dummy/prefab name pairs, it spawns the prefab under the named child through
 * G_GameInfo.SpawnEffect, copies the model's layer onto the spawned object and collects it in a
 * list.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// 3D 모델 로드
/// </summary>
public static class GK_ModelCreator
{
	public static void CreateUnit(uint unitId, Action<GameObject> loadedCallback)
	{
	}

	/// <summary>
	/// Existing components are left untouched, so an object that already has a collider keeps its
	/// own size and settings.
	/// </summary>
	public static void SetupStandardComponent(Transform incompleteUnit)
	{
		GameObject unit = incompleteUnit.gameObject;
		Rigidbody rigid = incompleteUnit.GetComponent<Rigidbody>();
		BoxCollider boxCol = incompleteUnit.GetComponent<BoxCollider>();
		NavMeshAgent agent = incompleteUnit.GetComponent<NavMeshAgent>();

		if (null == rigid)
		{
			// A kinematic body without gravity lets colliders register contacts while the
			// NavMeshAgent, not physics, moves the unit.
			rigid = unit.AddComponent<Rigidbody>();
			rigid.useGravity = false;
			rigid.isKinematic = true;
		}

		if (null == boxCol)
		{
			boxCol = unit.AddComponent<BoxCollider>();
			boxCol.center = new Vector3(0f, 0.5f, 0f);
			boxCol.size = new Vector3(1f, 1f, 1f);
		}

		if (null == agent)
		{
			agent = unit.AddComponent<NavMeshAgent>();
			agent.radius = 0.7f;
			// Agent height follows the collider's height, which may come from a collider the
			// object already had.
			agent.height = boxCol.size.y;
			agent.baseOffset = 0f;
			agent.obstacleAvoidanceType = ObstacleAvoidanceType.LowQualityObstacleAvoidance;
			agent.avoidancePriority = 50;
			agent.acceleration = 10000f;
			agent.angularSpeed = 1080f;
			agent.stoppingDistance = 1f;
			agent.autoBraking = false;
		}
	}

	public static List<Transform> SetupExtraModels(UnitModelObject model, uint dummyId, Action<Transform> CallBack = null)
	{
		return SetupExtraModels(model.Transform, dummyId, CallBack);
	}

	public static List<Transform> SetupExtraModels(Transform model, uint dummyId, Action<Transform> CallBack = null)
	{
		// An id of 0 returns null rather than an empty list, as does a missing table row.
		if(0 == dummyId)
		{
			return null;
		}

		ResourceLowData.DummyInfo dummyData = LowDataMgr.GetUnitDummyData(dummyId);
		if(null == dummyData)
		{
			return null;
		}

		// Entries are added from the spawn callbacks, not from return values, so the list holds
		// only transforms whose callback has already run when it is read.
		List<Transform> transList = new List<Transform>();
		
		AssemblyDummy(model, dummyData.dummyName1, dummyData.prefabName1, (Transform trans) =>
			{
				if(trans)
				{
					transList.Add(trans);
				}
				if(trans && CallBack != null)
				{
					CallBack(trans);
				}
			});
		AssemblyDummy(model, dummyData.dummyName2, dummyData.prefabName2, (Transform trans) =>
			{
				if(trans)
				{
					transList.Add(trans);
				}
				if(trans && CallBack != null)
				{
					CallBack(trans);
				}
			});
		AssemblyDummy(model, dummyData.dummyName3, dummyData.prefabName3, (Transform trans) =>
			{
				if(trans)
				{
					transList.Add(trans);
				}
				if(trans && CallBack != null)
				{
					CallBack(trans);
				}
			});
		AssemblyDummy(model, dummyData.dummyName4, dummyData.prefabName4, (Transform trans) =>
			{
				if(trans)
				{
					transList.Add(trans);
				}
				if(trans && CallBack != null)
				{
					CallBack(trans);
				}
			});
		AssemblyDummy(model, dummyData.dummyName5, dummyData.prefabName5, (Transform trans) =>
			{
				if(trans)
				{
					transList.Add(trans);
				}
				if(trans && CallBack != null)
				{
					CallBack(trans);
				}
			});
		
		return transList;
	}


	private static Transform AssemblyDummy(UnitModelObject model, string dummyName, 
		string prefabPath)
	{
		// A name of "0" is skipped the same way as a null name.
		if(null == dummyName || "0" == dummyName)
		{
			return null;
		}
		
		Transform dummy = model.FindAndCaching(dummyName, null);
		if(null != dummy)
		{
			return G_GameInfo.SpawnEffect(prefabPath, 1, dummy, dummy, model.ScaleVec3, null);
		}

		return null;
	}

	private static void AssemblyDummy(Transform model, string dummyName, 
		string prefabPath, Action<Transform> call)
	{
		if(null == dummyName || "0" == dummyName || null == model)
		{
			return;
		}
		
		Transform dummy = model.FindTransform(dummyName);
		if(null != dummy)
		{
			G_GameInfo.SpawnEffect(prefabPath, 1, dummy, dummy, Vector3.one, 
				(Transform trn) =>
				{
					// Unity's overloaded null comparison also treats a destroyed model as null, so
					// nothing is attached in that case.
					if(null == trn || null == model)
					{
						return;
					}
					// Sets the spawned object and its children to the unit's layer before the
					// caller's callback sees it.
					NGUITools.SetChildLayer(trn, model.gameObject.layer);

					call(trn);
				});
		}
	}
}
