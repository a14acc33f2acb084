/*
 * The base class for a receiver of a managed container's ready and finished calls; both do nothing
 * until overridden.
 */
using UnityEngine;

public class LazyLoadingAnimationContainerManager : MonoBehaviour
{
	public virtual void LazyLoadingAnimationContainerReady( ManagedLazyLoadingAnimationContainer animationContainer ) {  }

	public virtual void LazyLoadingAnimationContainerFinished( ManagedLazyLoadingAnimationContainer animationContainer ) {  }			
}
