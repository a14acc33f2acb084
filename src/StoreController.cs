/*
 * Runs the store's scrolling pack list and picks a two-column or one-column layout from the main
 * camera's orthographic size. Awake hides the unused layout's packs, observes the used layout's
 * packs, sets the container count and asks InAppStore to update. The first notification from any
 * observed pack builds the scroll data once. Start swaps the camera background with m_CamColor,
 * and OnDestroy swaps it back.
 */
using UnityEngine;
using System.Collections.Generic;

public class StoreController : ItemManager
{
	private const int		RESTOREPURCHASES = 4;
	/// <summary>
	/// The local x given to the first pack of each two-column row.
	/// </summary>
	private const float		IPAD_LEFT_OFFSET = -576f;
	private const float		IPAD_RIGHT_OFFSET = -64f;
	
	public StoreScrollData	m_2ColumnScrollData;
	public StoreScrollData	m_1ColumnScrollData;
	public ScrollItemController m_ScrollItemController	= null;
	
	/// <summary>
	/// True once the current touch has moved, and reset at each touch begin.
	/// </summary>
	private bool			m_IsScrolling;
	
	/// <summary>
	/// Guards SetScrollData so the list is built only once.
	/// </summary>
	private bool			m_ScrollDataSet = false;
	
	/// <summary>
	/// Before Start this is the colour to apply. After Start it holds the camera's previous colour,
	/// which OnDestroy restores.
	/// </summary>
	public Color 			m_CamColor = Color.white;
	
	
	protected override void Awake()
	{
		InitScrollData();
		InAppStore.Instance.UpdateStore(); 
	}
	
	protected override void Start()
	{
		base.Start();
		LandanoTelemetryWrapper.LogEvent( "StoreScene" );
		
		Color camColor = CameraManager.Instance.MainCamera.backgroundColor;
		CameraManager.Instance.MainCamera.backgroundColor = m_CamColor;
		m_CamColor = camColor;
	}
	
	protected override void OnDestroy() 
	{
		base.OnDestroy();
		
		// The camera manager may already be gone during teardown, so its instance is checked
		// first.
		if(!CameraManager.IsInstanceNull)
		{
			CameraManager.Instance.MainCamera.backgroundColor = m_CamColor;
		}
	}
		
	private void InitScrollData()
	{
		if( IsTwoColumnLayout() )
		{
			// The two-column layout uses 4 item containers and the single-column layout uses 7.
			m_ScrollItemController.m_NbItemContainer = 4;
			
			foreach( PackController lPack in m_1ColumnScrollData.m_PackList )
			{
				lPack.gameObject.SetActiveRecursivelyPre4( false );
			}
			
			foreach( PackController lPack in m_2ColumnScrollData.m_PackList )
			{
				lPack.RegisterObserver( this );
			}
		}
		else if( IsSingleColumnLayout() )
		{
			m_ScrollItemController.m_NbItemContainer = 7;
			
			foreach( PackController lPack in m_2ColumnScrollData.m_PackList )
			{
				lPack.gameObject.SetActiveRecursivelyPre4( false );
			}
			
			foreach( PackController lPack in m_1ColumnScrollData.m_PackList )
			{
				lPack.RegisterObserver( this );
			}
		}
	}
	
	/// <summary>
	/// The component list is fed, stripped of entries with no pack, and only then handed to the
	/// scroll controller, so the controller never sees the removed entries.
	/// </summary>
	private void SetScrollData()
	{
		if( IsTwoColumnLayout() )
		{
			m_2ColumnScrollData.FeedComponentList();
			CleanComponentList( m_2ColumnScrollData.m_ComponentList );
			m_ScrollItemController.ScrollData = m_2ColumnScrollData;
			
			UpdateTwoColumnPackPositions();
		}
		else if( IsSingleColumnLayout() )
		{
			m_1ColumnScrollData.FeedComponentList();
			CleanComponentList( m_1ColumnScrollData.m_ComponentList );
			m_ScrollItemController.ScrollData = m_1ColumnScrollData;
		}
	}
	
	private void UpdateTwoColumnPackPositions()
	{
		foreach( ScrollDataItem lGenericScrollDataItem in m_2ColumnScrollData.m_ComponentList )
		{
			StoreScrollDataItem lScrollDataItem = lGenericScrollDataItem as StoreScrollDataItem;
			
			// Rows whose first pack is the all-packs pack keep their position. In other rows, the
			// first pack goes to x −576, z −5, and the second to x 0 at the first's y, z −1.
			if( lScrollDataItem.m_SubItems.Count > 0 && ! lScrollDataItem.m_SubItems[0].GetComponent<PackController>().Pack.IsAllPacks )
			{
				lScrollDataItem.m_SubItems[0].transform.localPosition = 
				new Vector3( IPAD_LEFT_OFFSET, lScrollDataItem.m_SubItems[0].transform.localPosition.y, -5f );
				
				if( lScrollDataItem.m_SubItems.Count > 1 )
				{
					lScrollDataItem.m_SubItems[1].transform.localPosition =
					new Vector3( 0f, lScrollDataItem.m_SubItems[0].transform.localPosition.y, -1f );
				}
			}
		}
	}
	
	private bool IsTwoColumnLayout()
	{
		// For example, an orthographic size of 384 gives two columns, while 352 or less gives one.
		return ( CameraManager.Instance.MainCamera.orthographicSize > 352f );
	}
	
	private bool IsSingleColumnLayout()
	{ 
		return ! IsTwoColumnLayout();
	}
	    
	public override void OnNotify( ISubject aSubject, object aArgs )
	{
		base.OnNotify( aSubject, aArgs );
		
		// Any notification from any pack starts the build, whatever its args; the flag makes later
		// ones skip it.
		if( ( aSubject is PackController ) && ( ! m_ScrollDataSet ) )
		{
			m_ScrollDataSet = true;
			SetScrollData();
		}	
	}
	
	
	protected override void OnItemTouchBegin( ItemContainer itemContainer )
	{
		m_IsScrolling = false;
	}
	
	
	protected override void OnItemTouchTap( ItemContainer itemContainer )
	{	

	}
	
	
	protected override void OnScrollTouchMove( ScrollTouchController scrollTouchController )
	{
		if( ! m_IsScrolling )		
		{
			m_IsScrolling = true;			
		}
	}
		
	/// <summary>
	/// Removes entries whose displayed object has no PackController under it. Entries that are
	/// null, or have no displayed object, are kept.
	/// </summary>
	private void CleanComponentList( List<ScrollDataItem> componentList )
	{
		ScrollDataItem lScrollDataItem = null;
		
		// The loop runs backwards so RemoveAt does not shift entries that have not been visited
		// yet.
		for( int i = componentList.Count - 1 ; i >= 0 ; i-- )
		{
			lScrollDataItem = componentList[ i ];
			
			if( lScrollDataItem != null && lScrollDataItem.m_ToBeDisplayed != null )
			{
				bool lIsSelfActive = lScrollDataItem.gameObject.activeInHierarchy;
				bool lIsToBeDisplayedActive = lScrollDataItem.m_ToBeDisplayed.activeInHierarchy;
				
				// Both objects are activated for the check, because GetComponentInChildren without
				// arguments skips inactive objects.
				lScrollDataItem.gameObject.SetActive( true );
				lScrollDataItem.m_ToBeDisplayed.SetActive( true );
				
				if( lScrollDataItem.m_ToBeDisplayed.GetComponentInChildren<PackController>() == null )
				{
					componentList.RemoveAt( i );
				}
				
				// The earlier active states are put back, even for an entry just removed from the
				// list.
				lScrollDataItem.gameObject.SetActive( lIsSelfActive );
				lScrollDataItem.m_ToBeDisplayed.SetActive( lIsToBeDisplayedActive );
			}
		}
	}
}
