using UnityEngine;

/// <summary>
/// Base for scroll view cells: a subclass supplies UpdateData, and Start repoints child sprite
/// atlases once per cell name.
/// </summary>
public abstract class FreeScrollViewCell : MonoBehaviour {
	
	private string storedName;

	public abstract void UpdateData (FreeCellData CellData);
	
	void Start()
	{
		// 스크럴 뷰 셀의 이름을 저장해둔다.
		storedName = gameObject.name;
		
		// 이 객체에서 사용된 아틀라스가 AtlasSet에  있는지 확인. 만약 없다면 등록해준다.
		// (자주 사용되는) 플레이어들이 사용하는 포토 아틀라스 때문에 프리팹의 런타임 아틀라스를 플레이어씬에 
		// 있는 아틀라스로 복구해 주는 기능을 수행한다.(gameObject에)
		if(!Immortal<UIMgr>.instance.atlasSetlist.Contains(storedName))
		{
			// Skipped when the name is already listed, so same-named cells repoint only once.
			AtlasSet();
		}
		
	}
	
	void OnDestroy()
	{
		// 별도의 파괴과정을 거쳐야한다. 
		if(Immortal<UIMgr>.instance!= null && Immortal<UIMgr>.instance.atlasSetlist != null)
		{
			// Guarded because UIMgr may already be gone during teardown; removing the name lets a
			// later cell with it redo AtlasSet.
			Immortal<UIMgr>.instance.atlasSetlist.Remove(storedName);
		}
	}
	
	/// <summary>
	/// 사용되는 GameObject의 UI 스프라이트의 아틀라스 참조를 AtlasMgr에 있는 아틀라스로 다시 설정해준다.
	/// 설정된 이름은 UIMgr의 리스트에 등록한다 - List<string>
	/// </summary>
	void AtlasSet()
	{
		// UISprite 컴포넌트들을 가져와 AtlasMgr 아래에서 같은 이름의 아틀라스를 
		// transform.Find로 탐색하고, 찾으면 replacement로
		// 참조를 걸어준다.
		foreach(UISprite sprite in  gameObject.GetComponentsInChildren<UISprite>())
		{
			// 아틀라스가 없으면 패스 
			if(sprite.atlas == null) continue;
			// 아틀라스 매니져에 해당 아틀라스가 없으면 패스
			if(Immortal<SceneManager>.instance.AtlasMgr.transform.Find(sprite.atlas.name) == null) continue;
			
			// 아틀라스 매니져에서 갖고 오기 
			GameObject referenceAtlas = Immortal<SceneManager>.instance.AtlasMgr.transform.Find(sprite.atlas.name).gameObject;
			if(referenceAtlas == null) continue;
			// Setting replacement redirects the prefab atlas to the scene's shared atlas; sprites
			// whose atlas is missing there keep their own.
			sprite.atlas.replacement = referenceAtlas.GetComponent<UIAtlas>();
		}
		// 이름 리스트에 추가 
		Immortal<UIMgr>.instance.atlasSetlist.Add(storedName);
	}
}
