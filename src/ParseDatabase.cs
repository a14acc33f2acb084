/*
 * Holds a single Unity component that exposes user sign-up, login, data and save calls, and turns
 * string completion messages into boolean results for static subscribers. The Instance getter
 * creates the component on a new GameObject when none exists, and Awake registers whichever
 * instance wakes first. Each finished handler parses its message and raises the matching static
 * event.
 */
using UnityEngine;
using System.Text;
using System;

public class ParseDatabase : MonoBehaviour
{
    public delegate void MessageHandler(bool success);

    #region Singleton

    /// <summary>
    /// Shared by Instance and Awake; whichever sets it first stays the singleton, and later
    /// components never replace it.
    /// </summary>
    static ParseDatabase m_Instance;

    protected ParseDatabase()
    {
    }

    public static ParseDatabase Instance
    {
        get
        {
            if (m_Instance == null)
            {
                // AddComponent runs Awake, which already stores the new component here; this
                // assignment then stores the same object again.
                m_Instance = new GameObject("ParseDatabase").AddComponent<ParseDatabase>();
            }
            return m_Instance;
        }
    }

    #endregion

    #region Parse API Delegates

    /// <summary>
    /// Static, so listeners can subscribe before any instance exists; each receives the parsed
    /// success flag.
    /// </summary>
    public static event MessageHandler UserSignUpFinished;
    public static event MessageHandler UserLogInFinished;
    public static event MessageHandler UserSaveFinished;
    public static event MessageHandler UserRefreshFinished;

    #endregion

    private void Awake()
    {
        if (m_Instance == null)
            m_Instance = this;
    }

    #region Parse API methods

    public void BackgroundSignUpParseUser(string username, string password, string email)
    {
    }

    public void BackgroundLoginParseUser(string username, string password)
    {
    }

    public bool IsParseUserLoggedIn()
    {
        return false;
    }

    public void LogOutParseUser()
    {

    }

    public void AddParseUserStringData(string key, string stringValue)
    {
        if (!string.IsNullOrEmpty(key) && !string.IsNullOrEmpty(stringValue))
        {
            
        }
    }

    public void AddParseUserBoolData(string key, bool boolValue)
    {

    }

    public void AddParseUserArrayData(string key, string[] stringArray, int count)
    {
    }

    public bool GetParseUserBoolData(string key)
    {
        return false;
    }

    public void GetParseUserStringData(string key, StringBuilder stringBuffer)
    {
    }

    public void BackgroundSaveParseUser()
    {
    }

    public void BackgroundRefreshParseUser()
    {
    }
    #endregion

    protected void UserSignupFinished(string message)
    {
        // The message is lowercased first, so "True" or "TRUE" give true while "1" or "yes" give
        // false; with no subscribers nothing is raised.
        if (UserSignUpFinished != null)
        {
            UserSignUpFinished(message.ToLower() == "true");
        }
    }

    protected void UserLoginFinished(string message)
    {
        if (UserLogInFinished != null)
        {
            UserLogInFinished(message.ToLower() == "true");
        }
    }

    protected void SaveUserFinished(string message)
    {
        if (UserSaveFinished != null)
        {
            UserSaveFinished(message.ToLower() == "true");
        }
    }

    protected void RefreshUserFinished(string message)
    {
        if (UserRefreshFinished != null)
        {
            UserRefreshFinished(message.ToLower() == "true");
        }
    }
}
