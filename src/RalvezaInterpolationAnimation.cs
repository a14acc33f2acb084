using System.Collections;
using UnityEngine;

/// <summary>
/// Used to move (position, angle and scale), fadeIn and fadeOut objects (with a sprite) and cameras (position, angle, size)
/// </summary>
public class RalvezaInterpolationAnimation : MonoBehaviour
{
    /// <summary>
    /// Delegate called when the animation ends (canceled or normal end)
    /// </summary>
    /// <param name="animatedObject">Reference to the animated object.</param>
    public delegate void InterpolationCompleteDelegate(GameObject animatedObject);

    // Animation memebers
    public InterpolationCompleteDelegate m_InterpolationCompleteDelegate;
    public Vector3 _NewPosition;
    public Vector3 _NewAngle;
    public Vector3 _NewLocalScale;
    public float _NewCameraSize;
    public float _Duration;
    public EaseInOutType _EaseInOutType;
    public bool _IsLocal = true; // is it local ? Global otherwise
    // Member objects 
    private GameObject _AnimatedObj;
    private Camera _AnimatedCamera;
    private tk2dSprite _Sprite;
    // Fade
    private Color _TargetColor;
    // States
    private bool _IsStarted;
    private bool _IsStopped;
    private bool _IsPaused;

    public enum EaseInOutType
    {
        Linear,
        Quad,
        Expo,
        Cubique
    }

    ///<summary>
    /// Calculate the ratio (between 0.0f and 1.0f) of the value to travel to go from the start to the end value.
    /// </summary>
    /// <param name='startValue'>Start value.</param>
    /// <param name='endValue'>End value.</param>
    /// <param name='currentValue'>Current value on the path to go from start to end value.</param>
    /// <param name='type'>The type of animation</param>
    public static float GetInterpolationRatio(float startValue, float endValue, float currentValue, EaseInOutType type)
    {
        if (endValue == startValue)
        {
            return currentValue < startValue ? 0f : 1f;  //  An empty range has nothing to travel
        }

        // Basic linear equation.
        float t = (currentValue - startValue) / (endValue - startValue);

        // Only the curved types clamp their input and output to 0..1. Linear returns the raw
        // ratio, which goes past 1 once the current time passes the end value, e.g. start 10, end
        // 12, current 13 gives 1.5.
        switch (type)
        {
            case EaseInOutType.Quad:
                // Cosine S-curve that is slow at both ends. At t = 0.25 it gives 0.5 - cos(PI/4)/2
                // = 0.146, and at t = 0.5 it gives 0.5.
                return Mathf.Clamp01(-(Mathf.Cos(Mathf.PI * Mathf.Clamp01(t)) / 2) + 0.5f);

            case EaseInOutType.Expo:
                // Squares the ratio, so motion starts slowly and speeds up. At t = 0.5 it gives
                // 0.25.
                return Mathf.Clamp01(Mathf.Pow(Mathf.Clamp01(t), 2));

            case EaseInOutType.Cubique:
                // Cubes the ratio, which eases in more strongly than Expo. At t = 0.5 it gives
                // 0.125.
                return Mathf.Clamp01(Mathf.Pow(Mathf.Clamp01(t), 3));
        }

        return t;
    }

    /// <summary>
    /// Gets the interpolation of a float value.
    /// </summary>
    /// <returns>The interpolation float.</returns>
    /// <param name="oldValue">Value.</param>
    /// <param name="newValue">New value.</param>
    /// <param name="ratio">The ratio for travelling between the two values.</param>
    public static float GetInterpolationFloat(float oldValue, float newValue, float ratio)
    {
        // Mathf.Lerp clamps ratio to 0..1, so an overshooting Linear ratio stops exactly at
        // newValue.
        return Mathf.Lerp(oldValue, newValue, ratio);
    }

    /// <summary>
    /// Gets the interpolation of a vector3.
    /// </summary>
    /// <returns>The interpolation vector3.</returns>
    /// <param name="oldValue">Old value.</param>
    /// <param name="newValue">New value.</param>
    /// <param name="ratio">The ratio of for travelling between the two values.</param>
    public static Vector3 GetInterpolationVector3(Vector3 oldValue, Vector3 newValue, float ratio)
    {
        // Each axis is interpolated on its own with the same ratio.
        Vector3 val = Vector3.zero;
        val.x = GetInterpolationFloat(oldValue.x, newValue.x, ratio);
        val.y = GetInterpolationFloat(oldValue.y, newValue.y, ratio);
        val.z = GetInterpolationFloat(oldValue.z, newValue.z, ratio);
        return val;
    }

    /// <summary>
    /// Gets the angles of a rotation in universal angles.
    /// </summary>
    /// <returns>The universal angles.</returns>
    /// <param name="currentAngle">Current angle.</param>
    public static Vector3 GetUniversalAngles(Vector3 currentAngle)
    {
        currentAngle.x = GetUniversalAngle(currentAngle.x);
        currentAngle.y = GetUniversalAngle(currentAngle.y);
        currentAngle.z = GetUniversalAngle(currentAngle.z);
        return currentAngle;
    }

    // Angles adjusted against the other angles (to have the minimum amplitude to travel)
    public static Vector3 GetUniversalAngles(Vector3 currentAngle, Vector3 otherAngle)
    {
        currentAngle.x = GetUniversalAngle(currentAngle.x, otherAngle.x);
        currentAngle.y = GetUniversalAngle(currentAngle.y, otherAngle.y);
        currentAngle.z = GetUniversalAngle(currentAngle.z, otherAngle.z);
        return currentAngle;
    }

    // Angle adjusted against the other angle (to have the minimum amplitude to travel)
    public static float GetUniversalAngle(float currentAngle, float otherAngle)
    {
        // Only currentAngle is normalized. otherAngle is compared as given, so callers should pass
        // it in the 0..360 range.
        currentAngle = GetUniversalAngle(currentAngle);
        float absDifference = Mathf.Abs(currentAngle - otherAngle);

        // Shift by a full turn when the difference exceeds half a turn
        if (absDifference > 180 && currentAngle > 180)
        {
            // Example: current 350, other 10 gives a difference of 340, so current becomes -10 and
            // a lerp to 10 covers 20 degrees instead of 340.
            currentAngle -= 360f;
        }
        else if (absDifference > 180 && currentAngle < 180)
        {
            // Example: current 10, other 350 gives a difference of 340, so current becomes 370 and
            // a lerp to 350 covers 20 degrees.
            currentAngle += 360f;
        }

        return currentAngle;
    }

    /// <summary>
    /// Gets the angle in the unversal space (between 0 and 360 degrees).
    /// </summary>
    /// <returns>The angle.</returns>
    /// <param name="currentAngle">Current angle.</param>
    public static float GetUniversalAngle(float currentAngle)
    {
        // Only one full turn is added or removed, so only inputs in -360..720 end up in 0..360.
        // For example, -400 becomes -40.
        if (currentAngle < 0)
        {
            currentAngle += 360f;
        }

        else if (currentAngle > 360f)
        {
            currentAngle -= 360f;
        }
        return currentAngle;
    }

    /// <summary>
    /// Interpolates between two transform seetings (position, angle and scale)
    /// </summary>
    /// <param name="animatedObj">Reference to the animated game object.</param>
    /// <param name="newPosition">New  position .</param>
    /// <param name="newAngle">New pangle .</param>
    /// <param name="newScale">New scale .</param>
    /// <param name="duration">Duration of the  animation.</param>
    /// <param name="easeInOutType">Ease in out type.</param>
    /// <param name="interpolationCompleteDelegate">Delegate function called when the animation has ended (normal or cancelled).</param>
    /// <returns>The RalvezaInterpolationAnimation instance of the animation (to stop it).</returns>
    public static RalvezaInterpolationAnimation InterpolateObject(
        GameObject animatedObj,
            Vector3 newPosition,
            Vector3 newAngle,
            Vector3 newScale,
            float duration,
            EaseInOutType easeInOutType = EaseInOutType.Linear,
            InterpolationCompleteDelegate interpolationCompleteDelegate = null)
    {
        // A fresh host per animation: the end of one destroys its host, so a shared one would cut the other short.
        GameObject animationObject = new GameObject(animatedObj.name + "_interpolation");

        // Parenting the host under the target means destroying the target also destroys the host
        // and its coroutine.
        animationObject.transform.parent = animatedObj.transform;

        // Unity calls Start on the new component before its first update, so every field below
        // must be set in the same frame as this call.
        RalvezaInterpolationAnimation interpolator = animationObject.AddComponent<RalvezaInterpolationAnimation>();
        interpolator.m_InterpolationCompleteDelegate = interpolationCompleteDelegate;
        interpolator._AnimatedCamera = null;
        interpolator._AnimatedObj = animatedObj;
        interpolator._NewPosition = newPosition;
        interpolator._NewAngle = newAngle;
        interpolator._NewLocalScale = newScale;
        interpolator._Duration = duration;
        interpolator._EaseInOutType = easeInOutType;

        return interpolator;
    }

    /// <summary>
    /// Interpolates the sprite color to fader its display.
    /// </summary>
    /// <param name="sprite">Reference to the sprite to fade in or out.</param>
    /// <param name="newColor">New color.</param>
    /// <param name="duration">Duration of the  animation.</param>
    /// <param name="easeInOutType">Ease in out type.</param>
    /// <param name="interpolationCompleteDelegate">Delegate function called when the animation has ended (normal or cancelled).</param>
    /// <returns>The RalvezaInterpolationAnimation instance of the animation (to stop it).</returns>
    public static RalvezaInterpolationAnimation InterpolateSpriteColor(
        tk2dSprite sprite,
            Color newColor,
            float duration,
            EaseInOutType easeInOutType,
            InterpolationCompleteDelegate interpolationCompleteDelegate)
    {
        // A fresh host per animation: the end of one destroys its host, so a shared one would cut the other short.
        GameObject animationObject = new GameObject(sprite.name + "_interpolation");

        RalvezaInterpolationAnimation interpolator = animationObject.AddComponent<RalvezaInterpolationAnimation>();
        interpolator.m_InterpolationCompleteDelegate = interpolationCompleteDelegate;
        interpolator._AnimatedCamera = null;
        interpolator._Sprite = sprite;
        interpolator._TargetColor = newColor;
        interpolator._Duration = duration;
        interpolator._EaseInOutType = easeInOutType;

        return interpolator;
    }

    /// <summary>
    /// Interpolates between two cameras setting.
    /// </summary>
    /// <param name="animatedCamera">Reference to the animated camera.</param>
    /// <param name="newPosition">New  position .</param>
    /// <param name="newAngle">New pangle .</param>
    /// <param name="newSize">The new size (orthographic size).</param>
    /// <param name="duration">Duration of the  animation.</param>
    /// <param name="easeInOutType">Ease in out type.</param>
    /// <param name="interpolationCompleteDelegate">Delegate function called when the animation has ended (normal or cancelled).</param>
    /// <returns>The RalvezaInterpolationAnimation instance of the animation (to stop it).</returns>
    public static RalvezaInterpolationAnimation InterpolateCamera(
        Camera animatedCamera,
            Vector3 newPosition,
            Vector3 newAngle,
            float newSize,
            float duration,
            EaseInOutType easeInOutType,
            InterpolationCompleteDelegate interpolationCompleteDelegate)
    {
        // Cameras always get a fresh host, so several animations can run on one camera at the same
        // time and each writes its own values.
        GameObject animationObject = new GameObject(animatedCamera.name + "_interpolation");
        animationObject.transform.parent = animatedCamera.transform;

        RalvezaInterpolationAnimation interpolator = animationObject.AddComponent<RalvezaInterpolationAnimation>();
        interpolator.m_InterpolationCompleteDelegate = interpolationCompleteDelegate;
        interpolator._AnimatedCamera = animatedCamera;
        interpolator._AnimatedObj = null;
        interpolator._NewPosition = newPosition;
        interpolator._NewAngle = newAngle;
        interpolator._NewCameraSize = newSize;
        interpolator._Duration = duration;
        interpolator._EaseInOutType = easeInOutType;

        return interpolator;
    }

    /// <summary>
    /// Start the instance (its animation)
    /// </summary>
    public void Start()
    {
        // Start is public and may also be called by hand, so this flag keeps the animation from
        // restarting. Only one target kind runs per instance, checked in the order object, sprite,
        // camera.
        if (!_IsStarted && !_IsStopped)
        {
            _IsStarted = true;
            StopAllCoroutines();

            if (_AnimatedObj != null)
            {
                InterpolateObjectStart();
            }
            else if (_Sprite != null)
            {
                InterpolateColorStart();
            }
            else if (_AnimatedCamera != null)
            {
                InterpolateCameraStart();
            }
        }
    }

    /// <summary>
    /// Raises the destroy animation.
    /// </summary>
    public void OnDestroy()
    {
        // Destroying the host from outside ends the animation without calling the completion
        // delegate.
        StopAllCoroutines();
    }

    /// <summary>
    /// Stop the animation (call the callback passed by parameter).
    /// </summary>
    public void Stop()
    {
        // Stop before Start keeps the animation from ever running. It leaves the target at its
        // current intermediate values and does not snap it to the goal.
        if (!_IsStopped)
        {
            _IsStopped = true;

            if (_AnimatedCamera != null)
            {
                InterpolateObjectEnd(_AnimatedCamera.gameObject);
            }
            else
            {
                InterpolateObjectEnd(_Sprite != null ? _Sprite.gameObject : _AnimatedObj);
            }
        }
    }

    /// <summary>
    /// Pause or resume the animation.
    /// </summary>
    /// <param name='paused'>True to pause false otherwise</param>
    public void Pause(bool paused)
    {
        // The paused time is added to startTime on resume, so it does not count toward the duration.
        _IsPaused = paused;
    }

    #region Private Methods

    private void InterpolateObjectStart()
    {
        StopAllCoroutines();
        // The coroutine is started by its name string, so renaming the method stops it from
        // starting, with no compile error.
        StartCoroutine("InterpolateObjectCoroutine");
    }

    private IEnumerator InterpolateObjectCoroutine()
    {
        // Waits one frame, so the start state is whatever the transform holds on the next frame.
        yield return null;

        float startTime = Time.time;
        float ratio = 0f;
        Vector3 oldPosition = _IsLocal ? _AnimatedObj.transform.localPosition : _AnimatedObj.transform.position;
        // Start angles are shifted against the targets so each axis turns the short way round.
        Vector3 oldAngle = GetUniversalAngles(_IsLocal ? _AnimatedObj.transform.localEulerAngles : _AnimatedObj.transform.eulerAngles,
                                              _NewAngle);
        Vector3 oldScale = _IsLocal ? _AnimatedObj.transform.localScale : _AnimatedObj.transform.localScale;

        // No animation when null duration
        while (ratio < 1f && _Duration > 0f && (oldPosition != _NewPosition || oldAngle != _NewAngle || oldScale != _NewLocalScale))
        {
            ratio = GetInterpolationRatio(startTime, startTime + _Duration, Time.time, _EaseInOutType);
            if (_IsLocal)
            {
                _AnimatedObj.transform.localPosition = GetInterpolationVector3(oldPosition, _NewPosition, ratio);
                _AnimatedObj.transform.localEulerAngles = GetInterpolationVector3(oldAngle, _NewAngle, ratio);
                _AnimatedObj.transform.localScale = GetInterpolationVector3(oldScale, _NewLocalScale, ratio);
            }
            else
            {
                _AnimatedObj.transform.position = GetInterpolationVector3(oldPosition, _NewPosition, ratio);
                _AnimatedObj.transform.eulerAngles = GetInterpolationVector3(oldAngle, _NewAngle, ratio);
                _AnimatedObj.transform.localScale = GetInterpolationVector3(oldScale, _NewLocalScale, ratio);
            }

            // The pause check comes after this frame's values are written, so a paused object
            // holds its last interpolated state.
            float pausedAt = Time.time;
            while (_IsPaused)
            {
                yield return null;
            }
            startTime += Time.time - pausedAt;
            yield return null;
        }

        // Snapping to the exact targets also covers a zero duration or an unchanged target, where
        // the loop body never runs.
        if (_IsLocal)
        {
            _AnimatedObj.transform.localPosition = _NewPosition;
            _AnimatedObj.transform.localEulerAngles = _NewAngle;
            _AnimatedObj.transform.localScale = _NewLocalScale;
        }
        else
        {
            _AnimatedObj.transform.position = _NewPosition;
            _AnimatedObj.transform.eulerAngles = _NewAngle;
            _AnimatedObj.transform.localScale = _NewLocalScale;
        }

        InterpolateObjectEnd(_AnimatedObj);
    }

    private void InterpolateColorStart()
    {
        StopAllCoroutines();
        StartCoroutine("InterpolateColorCoroutine");
    }

    private IEnumerator InterpolateColorCoroutine()
    {
        yield return null;

        float startTime = Time.time;
        float ratio = 0f;
        Color oldColor = _Sprite.color;
        Color newColor = _TargetColor;
        Color crtColor = oldColor;

        while (ratio < 1f && _Duration > 0f && oldColor != newColor)
        {
            ratio = GetInterpolationRatio(startTime, startTime + _Duration, Time.time, _EaseInOutType);
            // Only alpha is interpolated. The sprite keeps its starting RGB, and the target's RGB
            // is never applied.
            crtColor.a = GetInterpolationFloat(oldColor.a, newColor.a, ratio);
            if (_Sprite != null && _Sprite.gameObject !=null)
            {
                _Sprite.color = crtColor;
            }

            float pausedAt = Time.time;
            while (_IsPaused)
            {
                yield return null;
            }
            startTime += Time.time - pausedAt;
            yield return null;
        }

        // The sprite gets the target alpha at the end, also when the loop never ran (zero duration).
        // It may have been destroyed during the fade.
        crtColor.a = newColor.a;
        if (_Sprite != null)
        {
            _Sprite.color = crtColor;
        }
        InterpolateObjectEnd(_Sprite != null ? _Sprite.gameObject : null);
    }

    private void InterpolateCameraStart()
    {
        StopAllCoroutines();
        StartCoroutine("InterpolateCameraCoroutine");
    }

    private IEnumerator InterpolateCameraCoroutine()
    {
        yield return null;

        float startTime = Time.time;
        float ratio = 0f;
        Vector3 oldPosition = _IsLocal ? _AnimatedCamera.transform.localPosition : _AnimatedCamera.transform.position;
        Vector3 oldAngle = GetUniversalAngles(_IsLocal ? _AnimatedCamera.transform.localEulerAngles : _AnimatedCamera.transform.eulerAngles, _NewAngle);
        float oldSize = _AnimatedCamera.orthographicSize;
        float oldFieldOfView = _AnimatedCamera.fieldOfView;

        //No animation when null duration
        while (ratio < 1f && _Duration > 0f && (oldPosition != _NewPosition || oldAngle != _NewAngle || oldSize != _NewCameraSize || oldFieldOfView != _NewCameraSize))
        {
            ratio = GetInterpolationRatio(startTime, startTime + _Duration, Time.time, _EaseInOutType);
            if (_IsLocal)
            {
                _AnimatedCamera.transform.localPosition = GetInterpolationVector3(oldPosition, _NewPosition, ratio);
                _AnimatedCamera.transform.localEulerAngles = GetInterpolationVector3(oldAngle, _NewAngle, ratio);
            }
            else
            {
                _AnimatedCamera.transform.position = GetInterpolationVector3(oldPosition, _NewPosition, ratio);
                _AnimatedCamera.transform.eulerAngles = GetInterpolationVector3(oldAngle, _NewAngle, ratio);
            }
            _AnimatedCamera.orthographicSize = Mathf.Lerp(oldSize, _NewCameraSize, ratio);
            _AnimatedCamera.fieldOfView = Mathf.Lerp(oldFieldOfView, _NewCameraSize, ratio);

            float pausedAt = Time.time;
            while (_IsPaused)
            {
                yield return null;
            }
            startTime += Time.time - pausedAt;
            yield return null;
        }

        if (_IsLocal)
        {
            _AnimatedCamera.transform.localPosition = _NewPosition;
            _AnimatedCamera.transform.localEulerAngles = _NewAngle;
        }
        else
        {
            _AnimatedCamera.transform.position = _NewPosition;
            _AnimatedCamera.transform.eulerAngles = _NewAngle;
        }

        _AnimatedCamera.orthographicSize = _NewCameraSize;
        _AnimatedCamera.fieldOfView = _NewCameraSize;

        InterpolateObjectEnd(_AnimatedCamera.gameObject);
    }

    private void InterpolateObjectEnd(GameObject animatedObj)
    {
        // Called from inside the running coroutine as well. Stopping first keeps it from advancing
        // again before the deferred Destroy runs; a Stop from the callback is then a no-op.
        StopAllCoroutines();
        _IsStopped = true;

        if (m_InterpolationCompleteDelegate != null)
        {
            // The callback runs before the host is destroyed, so it can start a new animation on
            // the same target.
            m_InterpolationCompleteDelegate(animatedObj);
            // Cleared so the delegate fires at most once, even if Stop follows a normal end.
            m_InterpolationCompleteDelegate = null;
        }

        _AnimatedObj = null;
        _AnimatedCamera = null;
        // Destroys only the host object, never the animated target.
        Destroy(gameObject);
    }
    #endregion
}
