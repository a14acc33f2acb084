/*
 * Runs a chain of launch steps at startup, one at a time, then sends the flow manager to the title
 * screen. Before that, Awake registers the downloadable store products and initializes the store.
 * AppLauncher holds the steps in an inspector list and walks them with one enumerator: Start hides
 * every step and starts the first, and each Update polls the current step's IsFinished. When a
 * step finishes, the next one is activated and given Go before the finished one gets Close and is
 * hidden. The base AppLaunchSequence returns false from IsFinished, so a step that does not
 * override it never advances the chain.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class AppLaunchSequence : MonoBehaviour
{
	public AppLaunchSequence()
	{
	}
	
	public virtual void Go()
	{
	}

	public virtual bool IsFinished()
	{
		return false;
	}

	public virtual void Close()
	{

	}
}

public class AppLauncher : MonoBehaviour
{
	/// <summary>
	/// The order of this list is the order in which the steps run.
	/// </summary>
	public List<AppLaunchSequence>	m_lstLaunchSequence = new List<AppLaunchSequence>();
	/// <summary>
	/// A List enumerator struct kept in a field, so each MoveNext advances it in place from frame
	/// to frame.
	/// </summary>
	private List<AppLaunchSequence>.Enumerator m_itLaunchSequence;
	
	private void Awake()
	{
		RegisterStoreProducts();
	}
	
	// Use this for initialization
	private void Start()
	{
		// Every step is hidden first, so afterwards only the step the enumerator points at is
		// active.
		foreach(AppLaunchSequence launchSequence in m_lstLaunchSequence)
		{
			GameObjectPre4Support.SetActiveRecursivelyPre4(launchSequence.gameObject, false);
		}
		
		m_itLaunchSequence = m_lstLaunchSequence.GetEnumerator();
		
		// An empty list leaves Current at its default (null), which Update skips.
		if(m_itLaunchSequence.MoveNext())
		{
			GameObjectPre4Support.SetActiveRecursivelyPre4(m_itLaunchSequence.Current.gameObject, true);
			m_itLaunchSequence.Current.Go();
		}
	}

	private void OnDestroy()
	{
		if(m_lstLaunchSequence != null)
		{
			m_lstLaunchSequence.Clear();
			m_lstLaunchSequence = null;
		}
	}
	
	// Update is called once per frame
	private void Update()
	{
		if(m_itLaunchSequence.Current != null && m_itLaunchSequence.Current.IsFinished())
		{
			AppLaunchSequence launchSequence = m_itLaunchSequence.Current;
			
			// When there is no next step, the title screen is triggered instead; in both cases the
			// finished step is closed and hidden afterwards.
			if(m_itLaunchSequence.MoveNext())
			{
				GameObjectPre4Support.SetActiveRecursivelyPre4(m_itLaunchSequence.Current.gameObject, true);
				m_itLaunchSequence.Current.Go();
			} else {
				FlowManager.Instance.TriggerAction("TITLE_SCREEN");
			}
			launchSequence.Close();
			GameObjectPre4Support.SetActiveRecursivelyPre4(launchSequence.gameObject, false);
		}
	}

	private void RegisterStoreProducts()
	{
		List<string> bundle = new List<string>();
		bundle.Add("BathroomPack");
		bundle.Add("KitchenPack");
		bundle.Add("LivingRoomPack");
		bundle.Add("MomDadPack");
		bundle.Add("RosiePack");

		// isFree is true when any entry of RalvezaCst.FREE_PACK_LIST is a substring of the pack
		// name, so an entry such as "Kitchen" would make KitchenPack free.
		bool isFree = RalvezaCst.FREE_PACK_LIST.Any("BathroomPack".Contains);
		DownloadableStoreProduct newproduct = new DownloadableStoreProduct("BathroomPack","com.example.ralvezahouseofpuzzles.bathroom",string.Empty,string.Empty,0,isFree);
		DownloadableStore.Instance.RegisterProduct(newproduct);

		isFree = RalvezaCst.FREE_PACK_LIST.Any("KitchenPack".Contains);
		newproduct = new DownloadableStoreProduct("KitchenPack","com.example.ralvezahouseofpuzzles.kitchen",string.Empty,string.Empty,0,isFree);
		DownloadableStore.Instance.RegisterProduct(newproduct);

		isFree = RalvezaCst.FREE_PACK_LIST.Any("LivingRoomPack".Contains);
		newproduct = new DownloadableStoreProduct("LivingRoomPack","com.example.ralvezahouseofpuzzles.livingroom",string.Empty,string.Empty,0,isFree);
		DownloadableStore.Instance.RegisterProduct(newproduct);

		isFree = RalvezaCst.FREE_PACK_LIST.Any("MomDadPack".Contains);
		newproduct = new DownloadableStoreProduct("MomDadPack","com.example.ralvezahouseofpuzzles.momanddadsroom",string.Empty,string.Empty,0,isFree);
		DownloadableStore.Instance.RegisterProduct(newproduct);

		isFree = RalvezaCst.FREE_PACK_LIST.Any("RosiePack".Contains);
		newproduct = new DownloadableStoreProduct("RosiePack","com.example.ralvezahouseofpuzzles.rosiesroom",string.Empty,string.Empty,0,isFree);
		DownloadableStore.Instance.RegisterProduct(newproduct);

        // The next two products pass extra constructor flags instead of using the free-list check,
        // and AllPacks also receives the five pack names collected in bundle.
        newproduct = new DownloadableStoreProduct("MelvaRio", "com.example.ralvezahouseofpuzzles.club", string.Empty, string.Empty, 0, false, false, true, false);
        DownloadableStore.Instance.RegisterProduct(newproduct);

		newproduct = new DownloadableStoreProduct("AllPacks", "com.example.ralvezahouseofpuzzles.allrooms", string.Empty, string.Empty, 0, false, false, false, true, bundle);
		DownloadableStore.Instance.RegisterProduct(newproduct);

		// Init is called only after every product has been registered.
		DownloadableStore.Instance.Init("YOUR_STORE_PUBLIC_KEY");
	}
}

/// <summary>
/// Final step that finishes after m_DALRARATime seconds and triggers the title screen itself.
/// </summary>
public class AppLaucherLastStep : AppLaunchSequence
{
    /// <summary>
    /// Seconds that must pass after Go before this step reports itself finished.
    /// </summary>
    public float m_DALRARATime = 2.0f;

    private float m_StartTime;
    private bool m_Finished;

    public override void Go()
    {
        m_StartTime = Time.time; 
    }

    public void Update()
    {
        // Example: with Go at Time.time 10.0 and the default 2.0, the step finishes on the first
        // frame after 12.0. From then on, each Update call sets the flag and triggers TITLE_SCREEN
        // again for as long as the object stays active.
        if( Time.time - m_StartTime > m_DALRARATime )
        {
            m_Finished = true;
            FlowManager.Instance.TriggerAction("TITLE_SCREEN");
        }
    }
   
    public override bool IsFinished()
    {
        return m_Finished;
    }
}
