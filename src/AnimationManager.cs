using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// This class will handle the loading and unloading of animations inside Class Order 
/// in order for class to complete.
/// </summary>
public class AnimationManager : Subject
{
	public enum TaskType
	{
		LoadAnimation = 0,
		UnloadAnimation,		// will not unload loaded sprites
		UnloadAllAnimation,		// will unload all animations included keeploadedsprites
		UnloadUnusedAnimation,
	};
	
	public enum TaskStatus
	{
		pendingProcess = 0,
		cancelProcess,
		inProcess,
		completedProcess,
	}
	
	public delegate void TaskCompleteDelegate(TaskType taskType, string[] args);
	
	public class TaskInfo
	{
		public int _TaskID;
		public string[] _Args;
		public TaskType _TaskType;
		public TaskStatus _TaskStatus;
		public object _Owner;
		public bool _IsProcessing;
		public TaskCompleteDelegate _TaskCallback;
		
		protected TaskInfo()
		{
			
		}

		/// <summary>
		/// The counter is static, so IDs rise across all managers and only reset in RemoveTask once
		/// the count passes 1000 and the queue holds no live task.
		/// </summary>
		public static int _taskCounter = 0;
		public TaskInfo(object owner, TaskType taskType, TaskCompleteDelegate taskCallback, string[] args)
		{
			// The ID sets queue order: CanProcessTask lets a task run only when no live task with
			// a lower ID is waiting and none is running.
			_TaskID = ++_taskCounter;
			_Owner = owner;
			_TaskType = taskType;
			_TaskStatus = TaskStatus.pendingProcess;
			_Args = args;
			_TaskCallback = taskCallback;
		}
		
		/// <summary>
		/// The finalizer runs on the collector's thread, so it only drops references and touches no
		/// Unity objects.
		/// </summary>
		~TaskInfo()
		{
			if (_Args != null)
			{
				for (int i = 0; i < _Args.Length; ++i)
				{
					_Args[i] = null;
				}
			
				_Args = null;
			}

			_TaskCallback = null;
			_Owner = null;
		}
	}

	// <owners, <animation names, objects>>
	Dictionary<object, Dictionary<string, GameObject>> _animationsList = new Dictionary<object, Dictionary<string, GameObject>>();
	protected EventTreeNode _CurrentBookmarkedEvent;
	
	/// <summary>
	/// Null slots are reused by AddTask, so every loop over this list must skip null entries.
	/// </summary>
	protected List<TaskInfo> _TaskList = new List<TaskInfo>();
	protected List<string> _TempKeyList = new List<string>();
	
	/// <summary>
	/// The prefix GetNameWithUniqueID gives each animation name.
	/// </summary>
	private float currentUniqueID = -1;
	public float CurrentUniqueID
	{
		get { return currentUniqueID; }
		set { currentUniqueID = value; }
	}

	private void Awake()
	{
		ScriptManager.Instance.RegisterListener( typeof( AnimationManager ).Name, this );
	}
	
	protected override void OnDestroy()
	{
		base.OnDestroy();
		
		ScriptManager.Instance.UnregisterListener(typeof(AnimationManager).Name);
		
		foreach (Dictionary<string, GameObject> entry in _animationsList.Values)
		{
			entry.Clear();
		}
		
		_animationsList.Clear();
		_animationsList = null;
		
		_TaskList.Clear();
		_TaskList = null;
		
		_CurrentBookmarkedEvent = null;
		
		_TempKeyList.Clear();
		_TempKeyList = null;
	}

	/// <summary>
	/// Any queued task that is not cancelled counts as loading, including unload tasks that are
	/// still waiting.
	/// </summary>
	public bool IsLoading()
	{
		for (int i = 0; i < _TaskList.Count; ++i)
		{
			if (_TaskList[i] != null && _TaskList[i]._TaskStatus != TaskStatus.cancelProcess)
			{
				return true;
			}
		}
		
		return false;
	}
	
	public void AddOwnerToDictionary(object owner)
	{
		if (_animationsList != null && !_animationsList.ContainsKey(owner))
		{
			Dictionary<string, GameObject> objList = new Dictionary<string, GameObject>();
			_animationsList.Add(owner, objList);
		}
	}
	
	public void RemoveOwnerFromDictionary(object owner)
	{
		if (_animationsList != null && _animationsList.ContainsKey(owner))
		{
			_animationsList.Remove(owner);
		}
	}
	
	public void AddAnimationToDictionary(object owner, string animationName, GameObject newObjects)
	{
		string uniqueAnimationName = GetNameWithUniqueID(owner, animationName);
		newObjects.name = uniqueAnimationName;
		
		if (!_animationsList.ContainsKey(owner))
		{
			Dictionary<string, GameObject> objList = new Dictionary<string, GameObject>();
			objList.Add(uniqueAnimationName, newObjects);
			
			_animationsList.Add(owner, objList);
		}
		else
		{
			Dictionary<string, GameObject> objList = _animationsList[owner];
			objList.Add(uniqueAnimationName, newObjects);
		}
	}
	
	#region Add, Check Ownership, Remove Tasks
	/// <summary>
	/// Adds the task to the queue.
	/// NOTE: This function does not contain any yield. Caller will need to wait until this function has
	/// returned a valid value before executing the load action.		
	/// </summary>
	/// <returns>
	/// TaskInfo object containing the task's ID. This ID is used to determine when
	/// the callee can process.
	/// </returns>
	/// <param name='owner'>
	/// The owner of the animation. Used for securing the ownership of the animation
	/// </param>
	/// <param name='taskType'>
	/// Type of task to be executed.
	/// </param>
	protected TaskInfo AddTask(object owner, TaskType taskType, TaskCompleteDelegate taskCallback, string[] args)
	{
		if (_TaskList == null)
		{
			return null;
		}
		
		TaskInfo newTask = new TaskInfo(owner, taskType, taskCallback,  args);
		bool placedInFreeSlot = false;
		// A new task goes into the first null slot, else at the end; its place in the list does
		// not matter, since order comes from the task ID.
		for (int i = 0; i < _TaskList.Count; ++i)
		{
			if (_TaskList[i] == null)
			{
				_TaskList[i] = newTask;
				placedInFreeSlot = true;
				break;
			}
		}
		
		if (!placedInFreeSlot)
		{
			_TaskList.Add(newTask);
		}
		
		return newTask;
	}
	
	/// <summary>
	/// Determine if a coroutine task can continue to process based on the task ID given.
	/// </summary>
	/// <returns>
	/// <c>true</c> if this coroutine can start the process depending on the caller ID.
	/// 			<c>false</c> if a task with a lower ID is in progress.
	/// </returns>
	/// <param name='task'>
	/// Task to check.
	/// </param>
	protected bool CanProcessTask(TaskInfo task)
	{
		for (int i = 0; i < _TaskList.Count; ++i)
		{
			// A running task blocks everyone, also once cancelled; a waiting task blocks only tasks
			// with a higher ID. Cancelled tasks that are still waiting never block.
			if (_TaskList[i] != null && _TaskList[i] != task)
			{
				if (_TaskList[i]._TaskStatus == TaskStatus.inProcess || _TaskList[i]._IsProcessing)
				{
					return false;
				}
				else
				if (_TaskList[i]._TaskID < task._TaskID && _TaskList[i]._TaskStatus != TaskStatus.cancelProcess)
				{
					return false;
				}
			}
		}
		
		return true;
	}
	
	/// <summary>
	/// Remove task from queue.
	/// </summary>
	/// <param name='task'>
	/// Task assigned to a coroutine.
	/// </param>
	protected void RemoveTask(TaskInfo task)
	{
		// If the task is not in the list, Remove returns false and only the counter reset check
		// runs.
		_TaskList.Remove(task);
		if(TaskInfo._taskCounter > 1000)
		{
			bool listIsEmpty = true;
			for (int i = 0; i < _TaskList.Count; ++i)
			{
				if (_TaskList[i] != null)
				{
					listIsEmpty = false;
					break;
				}
			}
			
			if (listIsEmpty)
			{
				TaskInfo._taskCounter = 0;
			}
		}
	}
	
	public void StopAllTaskFromOwner(object owner)
	{
		if (_TaskList == null)
		{
			return;
		}
		
		for (int i = 0; i < _TaskList.Count; ++i)
		{
			if (_TaskList[i] != null && _TaskList[i]._Owner == owner)
			{
				_TaskList[i]._TaskCallback = null;
				
				// Waiting load tasks are dropped at once. Running tasks and unload tasks stay
				// queued but cancelled, so their coroutines still reach RemoveTask.
				if (_TaskList[i]._TaskType == TaskType.LoadAnimation &&
					_TaskList[i]._TaskStatus != TaskStatus.inProcess)
				{
					RemoveTask(_TaskList[i]);
					--i;
				}
				else
				{
					_TaskList[i]._TaskStatus = TaskStatus.cancelProcess;
				}
			}
		}
	}
	
	/// <summary>
	/// Determines if an owner is currently processing an aninmation
	/// </summary>
	/// <param name='owner'>
	/// owner of the animation container.
	/// </param>
	public bool isOwnerProcessing(object owner)
	{
		if (_TaskList == null)
		{
			return false;
		}
		
		for (int i = 0; i < _TaskList.Count; ++i)
		{
			if (_TaskList[i] != null && _TaskList[i]._Owner == owner &&
				_TaskList[i]._TaskType == TaskType.LoadAnimation &&
				_TaskList[i]._TaskStatus != TaskStatus.cancelProcess)
			{
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Clears all animation tasks other than the specified animation.
	/// </summary>	
	public bool StopAllTaskFromOwnerExcept(object owner, string animationName)
	{
		if (_TaskList == null)
		{
			return false;
		}
		
		bool ownerIsProcessing = false;
		for (int i = 0; i < _TaskList.Count; ++i)
		{
			if (_TaskList[i] != null && _TaskList[i]._Owner == owner
				&& _TaskList[i]._TaskType == TaskType.LoadAnimation &&
				_TaskList[i]._TaskStatus != TaskStatus.completedProcess)
			{
				// determine if this task is considered an exception
				bool isException = false;
				// Load tasks queued through LoadAnimations(params) always have a non-null _Args
				// array, even when it is empty.
				foreach (string taskAnimName in _TaskList[i]._Args)
				{
					if (taskAnimName == animationName)
					{
						isException = true;
						ownerIsProcessing = true;
						break;
					}
				}
				
				// Check if this tasK is already being executed
				if (_TaskList[i]._TaskStatus != TaskStatus.inProcess)
				{
					if (!isException)
					{
						_TaskList[i]._TaskCallback = null;
						RemoveTask(_TaskList[i]);
						--i;
					}
				}
				// Not an exception hence clear
				else
				if (isException == false)
				{
					_TaskList[i]._TaskCallback = null;
					_TaskList[i]._TaskStatus = TaskStatus.cancelProcess;
				}
			}
		}
		
		return ownerIsProcessing;
	}
	
	public bool IsAnimationMarkedForDeletion(object owner, string animationName)
	{
		for (int i = 0; i < _TaskList.Count; ++i)
		{
			// Only UnloadAll and UnloadUnused tasks are queued with null _Args, so this narrows
			// the search to those two types. The animationName argument is not used.
			if (_TaskList[i] != null && _TaskList[i]._Owner == owner && _TaskList[i]._Args == null)
			{
				// An owner that has no entry in the animation list has nothing to delete.
				if ((_TaskList[i]._TaskType == TaskType.UnloadAllAnimation || _TaskList[i]._TaskType == TaskType.UnloadUnusedAnimation) &&
					_animationsList.ContainsKey(_TaskList[i]._Owner))
				{
					Dictionary<string, GameObject> animObjList = _animationsList[_TaskList[i]._Owner];
					
					foreach (KeyValuePair<string, GameObject> entry in animObjList)
					{
		                GameObject instObj = entry.Value;
		                if (instObj != null)
		                {
							int childCount = instObj.transform.childCount;
							for (int j = 0; j < childCount; ++j)
							{
								GameObject child = instObj.transform.GetChild(j).gameObject;
								AnimationContent anim = child.GetComponent<AnimationContent>();
								
								if (anim != null && !anim._AnimationContainer._KeepLoadedSpriteAnimations.Contains(anim.m_Sprite))
								{
									return true;
								}
							}
		                }
					}
				}
			}
		}
		
		return false;
	}
	
	public bool CancelDeletions(object owner, string animationName)
	{
		if (_TaskList == null)
		{
			return true;
		}
		
		bool isClearedCase = true;
		
		for (int i = 0; i < _TaskList.Count; ++i)
		{
			if (_TaskList[i] != null && _TaskList[i]._Owner == owner)
			{
				if (_TaskList[i]._TaskType == TaskType.UnloadAllAnimation ||
					_TaskList[i]._TaskType == TaskType.UnloadUnusedAnimation ||
					_TaskList[i]._TaskType == TaskType.UnloadAnimation)
				{
					// A running unload cannot be stopped, so false tells the caller that a
					// deletion is still in progress.
					if (_TaskList[i]._TaskStatus != TaskStatus.inProcess)
					{
						RemoveTask(_TaskList[i]);
						--i;
					}
					else
					{
						isClearedCase = false;
					}
				}
			}
		}
		
		return isClearedCase;
	}
	#endregion

	/// <summary>
	/// Determines if the animation is loading.
	/// </summary>
	/// <returns>
	/// <c>true</c> if this instance is loading the specified owner anim; otherwise, <c>false</c>.
	/// </returns>
	/// <param name='owner'>
	/// Owner.
	/// </param>
	/// <param name='anim'>
	/// Animation.
	/// </param>
	public bool isAnimationLoading(object owner, string anim)
	{
		if (_TaskList == null)
		{
			return false;
		}
		
		for (int i = 0; i < _TaskList.Count; ++i)
		{
			if (_TaskList[i] != null && _TaskList[i]._Owner == owner &&
				_TaskList[i]._TaskType == TaskType.LoadAnimation &&
				_TaskList[i]._Args != null)
			{
				for (int j = 0; j < _TaskList[i]._Args.Length; ++j)
				{
					if (_TaskList[i]._Args[j] == anim)
					{
						return true;
					}
				}
			}
		}
		
		return false;
	}

	#region Load Animation
	/// <summary>
	/// Loads the animations specified.
	/// </summary>
	/// <param name='args'>
	/// Arguments.
	/// </param>
	public void LoadAnimations(params string[] args)
	{
		LoadAnimations(null, null, args);
	}
	
	/// <summary>
	/// Loads the animations specified.
	/// </summary>
	/// <param name='owner'>
	/// Owner.
	/// </param>
	/// <param name='callback'>
	/// Callback.
	/// </param>
	/// <param name='args'>
	/// Arguments.
	/// </param>
	public void LoadAnimations(object owner, TaskCompleteDelegate callback, params string[] args)
	{
		TaskInfo newTask = AddTask(owner, TaskType.LoadAnimation, callback,  args);
		
		// Observers are notified on enqueue, on start and on finish, so they can poll IsLoading.
		NotifyObservers(null);
		
		StartCoroutine(IWaitToStartLoading(newTask, args));
	}
	
	protected virtual IEnumerator IWaitToStartLoading(TaskInfo task, params string[] animationsSceneName)
	{
		while (!CanProcessTask(task))
		{			
			yield return null;
		}
		
		// The task may have been removed while it waited, through StopAllTaskFromOwner or
		// StopAllTaskFromOwnerExcept. In that case nothing is loaded.
		if (_TaskList.Contains(task))
		{
			task._TaskStatus = TaskStatus.inProcess;
			task._IsProcessing = true;
			
			_CurrentBookmarkedEvent = ScriptManager.Instance.getCurrentEventNode();
			
			NotifyObservers(null);

			StartCoroutine(ILoadAnimations(task, animationsSceneName));
		}
	}
	
	/// <summary>
	/// Loads the animations.
	/// </summary>
	/// <returns>
	/// The animations.
	/// </returns>
	/// <param name='args'>
	/// list of scene names to be loaded.
	/// </param>
	protected virtual IEnumerator ILoadAnimations(TaskInfo task, params string[] animationsSceneName)
	{		
		// Create a new container for the owner if it was not created yet.
		if (!_animationsList.ContainsKey(task._Owner))
		{
			Dictionary<string, GameObject> dict = new Dictionary<string, GameObject>();
			_animationsList.Add(task._Owner, dict);
		}
		
		Dictionary<string, GameObject> ownerAnimList = _animationsList[task._Owner];
		
		foreach (string animationName in animationsSceneName)
		{
			// A name already loaded, or still loading, for this owner is not loaded again.
			string uniqueAnimationName = GetNameWithUniqueID(task._Owner, animationName);
			
			if (ownerAnimList.ContainsKey(uniqueAnimationName))
			{
				continue;
			}
			
			// Load the new scene
			ownerAnimList.Add(uniqueAnimationName, null);
			yield return Application.LoadLevelAdditiveAsync(animationName);
			
			// This finds the loaded scene by its root object name, so the root must be named
			// exactly like the scene. If no object matches, Find returns null and the rename
			// throws.
			GameObject newObjects = GameObject.Find(animationName);
			newObjects.name = uniqueAnimationName;

			ownerAnimList.Remove(uniqueAnimationName);
			
			// A task cancelled during the load still finishes the load, then destroys the result
			// so nothing is registered.
			if (task._TaskStatus == TaskStatus.cancelProcess)
			{
				GameObject.DestroyImmediate(newObjects);
			}
			else
			{
				// Check if the object contains the lazy loading animation or dynamically loading animation
				LazyLoadingAnimationContainer ownerContainer = task._Owner as LazyLoadingAnimationContainer;
				if (ownerContainer != null)
				{
					LazyLoadingAnimation newAnimation = newObjects.GetComponentInChildren<LazyLoadingAnimation>();
					if (newAnimation != null)
					{
						newAnimation.SetAnimationContainer(ownerContainer);
					}
				}
				else
				{
					AnimationContainer animContainer = task._Owner as AnimationContainer;
					
					if (animContainer != null)
					{
						AnimationContent newAnimation = newObjects.GetComponentInChildren<AnimationContent>();
						if (newAnimation != null)
						{
							newAnimation.SetAnimationContainer(animContainer, false);
						}
					}
				}
				
				ownerAnimList.Add(uniqueAnimationName, newObjects);
			}
		}
		
		_animationsList[task._Owner] = ownerAnimList;
		task._TaskStatus = TaskStatus.completedProcess;
		
		// StopAllTaskFromOwner clears the callback, so cancelled tasks finish without calling
		// back.
		if (task._TaskCallback != null)
		{
			task._TaskCallback(task._TaskType, task._Args);
		}
		
		RemoveTask(task);
		NotifyObservers(null);
	}
	#endregion
	
	#region Unload Animation
	#region Unload All Unused Animation
	
	/// <summary>
	/// Unloads AnimationContainers so that the container will be pulled from memory.
	/// At this stage there should not be any references to the container.
	/// </summary>
	public void UnloadAllUnusedAnimations()
	{
		UnloadAllUnusedAnimations(null, null);
	}
	
	public void UnloadAllUnusedAnimations(object owner, TaskCompleteDelegate taskCallback)
	{
		TaskInfo newTask = AddTask(owner, TaskType.UnloadAllAnimation, taskCallback,  null);
		
		NotifyObservers(null);
		
		StartCoroutine(IWaitToUnloadAllUnusedAnimations(newTask, false));
	}
	
	public void UnloadUnusedAnimations(object owner, TaskCompleteDelegate taskCallback)
	{
		TaskInfo newTask = AddTask(owner, TaskType.UnloadUnusedAnimation, taskCallback,  null);
		
		NotifyObservers(null);
		
		StartCoroutine(IWaitToUnloadAllUnusedAnimations(newTask, true));
	}
	
	protected virtual IEnumerator IWaitToUnloadAllUnusedAnimations(TaskInfo task, bool fromOwnerOnly)
	{
		while (!CanProcessTask(task))
		{			
			yield return null;
		}
		
		if (_TaskList.Contains(task))
		{
			task._TaskStatus = TaskStatus.inProcess;
			task._IsProcessing = true;
				
			_CurrentBookmarkedEvent = ScriptManager.Instance.getCurrentEventNode();

			StartCoroutine(IUnloadAllUnusedAnimations(task, fromOwnerOnly));
		}
	}
	
	/// <summary>
	/// Unloads AnimationContainers so that the container will be pulled from memory.
	/// At this stage there should not be any references to the container.
	/// </summary>
	protected virtual IEnumerator IUnloadAllUnusedAnimations(TaskInfo task, bool fromOwnerOnly)
	{	
		_TempKeyList.Clear();
		
		// With a null owner, no objects are destroyed, and the task only unloads unused assets.
		if (task._Owner != null)
		{
			if (_animationsList.ContainsKey(task._Owner))
			{
				Dictionary<string, GameObject> ownerAnimList = _animationsList[task._Owner];
				
				foreach (KeyValuePair<string, GameObject> entry in ownerAnimList)
				{
	                GameObject instObj = entry.Value;
	                if (instObj != null)
	                {
						int childCount = instObj.transform.childCount;
						for (int i = 0; i < childCount; ++i)
						{
							GameObject child = instObj.transform.GetChild(i).gameObject;
			
							if (child != null)
							{
								LazyLoadingAnimation lla = child.GetComponent<LazyLoadingAnimation>();
								
								if (lla != null)
								{
									// A clip is destroyed only when it is not the one currently
									// shown. Lazy clips have no keep list.
									if (lla._AnimationContainer._lastPlayedAnimatedSprite != lla.m_Sprite)
									{
										_TempKeyList.Add(entry.Key);
										// The whole root is destroyed, so its other children are
										// not read.
										GameObject.DestroyImmediate(instObj);
										break;
									}
								}
								else
								{
									AnimationContent animContent = child.GetComponent<AnimationContent>();
				
									if (animContent != null)
									{
										if (animContent._AnimationContainer._lastPlayedAnimatedSprite != animContent.m_Sprite)
										{						
											if (!IsAnimationInKeepList(animContent._AnimationContainer._KeepLoadedSpriteAnimations, animContent.m_Sprite))
											{
												_TempKeyList.Add(entry.Key);
												GameObject.DestroyImmediate(instObj);
												break;
											}
										}
									}
								}
							}
						}
	                }
				}
				
				// Keys are removed after the loop, because removing them during the foreach would
				// invalidate the dictionary enumerator.
				foreach (string keyName in _TempKeyList)
				{
					ownerAnimList.Remove(keyName);
				}
				
				_animationsList[task._Owner] = ownerAnimList;
			}
		}
		
		yield return Resources.UnloadUnusedAssets();
		
		task._TaskStatus = TaskStatus.completedProcess;
		
		if (task._TaskCallback != null)
		{
			task._TaskCallback(task._TaskType, task._Args);
		}
		
		RemoveTask(task);
		
		NotifyObservers(null);
	}
	
	private bool IsAnimationInKeepList(List<tk2dAnimatedSprite> keepLoadedSpriteAnimations, tk2dAnimatedSprite anim)
	{
		foreach (tk2dAnimatedSprite spr in keepLoadedSpriteAnimations)
		{
			// Keep-list entries are matched by GameObject name, not by reference, so a reloaded
			// copy of a kept sprite still counts as kept.
			if ( anim != null && anim.gameObject != null && spr != null && spr.gameObject != null &&
			anim.gameObject.name == spr.gameObject.name)
			{
				return true;
			}
		}
		
		return false;
	}
	
	public void UnloadAnimations(params string[] args)
	{
		UnloadAnimations(null, null, args);
	}
	
	public void UnloadAnimations(object owner, TaskCompleteDelegate taskCallback, params string[] args)
	{
		TaskInfo newTask = AddTask(owner, TaskType.UnloadAnimation, taskCallback,  args);
		
		NotifyObservers(null);
		
		StartCoroutine(IWaitToStartUnloading(newTask, args));
	}
	
	protected virtual IEnumerator IWaitToStartUnloading(TaskInfo task, params string[] animationsSceneName)
	{		
		while (!CanProcessTask(task))
		{			
			yield return null;
		}

		if (_TaskList.Contains(task))
		{
			task._TaskStatus = TaskStatus.inProcess;
			task._IsProcessing = true;
			
			_CurrentBookmarkedEvent = ScriptManager.Instance.getCurrentEventNode();
			StartCoroutine(IUnloadAnimations(task, animationsSceneName));
		}
	}
	
	/// <summary>
	/// @_UnloadAnimations.
	/// </summary>
	/// <returns>
	/// @_Nothing.
	/// </returns>
	/// <param name='animationsSceneName'>
	/// List of animation scene names.
	/// </param>
	protected virtual IEnumerator IUnloadAnimations(TaskInfo task, params string[] animationsSceneName)
	{
		// Only unused assets are freed here. The named scenes in args are not destroyed;
		// RemoveAnimations does that.
		yield return Resources.UnloadUnusedAssets();
		
		task._TaskStatus = TaskStatus.completedProcess;
		
		if (task._TaskCallback != null)
		{
			task._TaskCallback(task._TaskType, task._Args);
		}

		RemoveTask(task);
		
		NotifyObservers(null);
	}

	public void RemoveAnimations(object owner, params string[] args)
	{
		if (_animationsList == null ||
			!_animationsList.ContainsKey(owner) ||
			_animationsList[owner] == null)
			{
				return;
			}
		
		Dictionary<string, GameObject> ownerAnimList = _animationsList[owner];
		if (ownerAnimList == null)
		{
			return;
		}
		
		foreach (string animationName in args)
		{
			string uniqueAnimationName = GetNameWithUniqueID(owner, animationName);
			
			if (ownerAnimList.ContainsKey(uniqueAnimationName))
			{
				GameObject instObj = ownerAnimList[uniqueAnimationName];
				ownerAnimList.Remove(uniqueAnimationName);
				GameObject.DestroyImmediate(instObj);
			}
		}
		
		_animationsList[owner] = ownerAnimList;
	}
	
	/// <summary>
	/// Unloads all animations.
	/// OBSOLETE!
	/// </summary>
	public void UnloadAllAnimations()
	{
		UnloadAllUnusedAnimations();
	}
	#endregion
	#endregion
	
	/// <summary>
	/// Creates a unique name for animation by adding the CurrentUniqueID prefix.
	/// </summary>
	public string GetNameWithUniqueID(object owner, string animName)
	{
		// The key has the form "<CurrentUniqueID>@<name>", for example 12.5 and "Idle" give
		// "12.5@Idle". The owner is ignored.
		return string.Format("{0}@{1}", CurrentUniqueID, animName);
	}
}
