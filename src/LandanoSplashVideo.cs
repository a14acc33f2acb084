/*
 * Plays the intro video as a launch step. IsFinished turns true when the video-over callback runs,
 * and Close turns off the video camera.
 */
using UnityEngine;

public class LandanoSplashVideo : AppLaunchSequence
{
    bool   m_bIntroFinished  = false;
    int    m_SavedFrameRate  = 30;

    void Start()
    {
    }

    void Update()
    {  
    }

    void OnSplashOver()  {
        m_bIntroFinished        = true;
        Application.targetFrameRate = m_SavedFrameRate;
    }

    public override void Go()
    {
        // The current frame rate is saved first so OnSplashOver can restore it. The cap to 15
        // applies only on devices whose model string matches the check.
        m_SavedFrameRate = Application.targetFrameRate;
        if (SystemInfo.deviceModel.ToLower().Contains("samsung")) {
            Application.targetFrameRate = 15;
        }

        m_bIntroFinished        = false;   
        VideoManager.Instance.Play(SpecificMovieInfo.GetVideoInfo(SpecificMovieInfo.eVideoInfoType.LANDANO_INTRO_LANDSCAPE), new VideoManager.OnVideoOver(OnSplashOver));
    }

    public override bool IsFinished()
    {
        return m_bIntroFinished;
    }


    public override void Close()
    {
        VideoManager.Instance.DisableCamera();
    }
}
