/*
 * Keeps the logged-in user and their per-module level scores; when saving, it also stores the
 * core's language and sound settings. State loads from a binary file in persistent storage at
 * start. It is written back when the app pauses or quits, and on logout. Login either accepts a
 * guest or a remembered user locally, or posts the credentials to a server in a coroutine.
 * Progress and a timed error text are exposed for the UI to poll.
 */
using UnityEngine;
using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Runtime.Serialization;
using System.Collections;
using System.Collections.Generic;

public class AiMUserData  : MonoBehaviour {
    
  [Serializable()]
  private class AiMInternalSerializableUserData {
    public string username;
    public string password;
    public bool remember;  
    public string language;
    public bool sound;
    /// <summary>
    /// Maps a module id to a map from level id to score.
    /// </summary>
    public Dictionary<int, Dictionary<int, int>> scores = new Dictionary<int, Dictionary<int, int>>();
  }

  /// <summary>
  /// Appended to Application.persistentDataPath.
  /// </summary>
  private const string c_serialize_path = "/userdata.bin";
  /// <summary>
  /// Written first and checked on load; a mismatch makes the load fail and leaves the cleared
  /// defaults.
  /// </summary>
  private const string c_serialize_header = "AiMUserData/1";
  private const string c_login_server_url = "https://www.login-host.example/scripts/login.php";
  
  private string m_username = string.Empty;
  private string m_password = string.Empty;
  private bool m_remember;
  /// <summary>
  /// True while a server login is in flight; Login and Logout return at once while it is set.
  /// </summary>
  private bool m_is_logging;
  /// <summary>
  /// Message shown for a few seconds after a failed login, then reset to empty.
  /// </summary>
  private string m_error = string.Empty;
  private Dictionary<int, Dictionary<int, int>> m_scores = new Dictionary<int, Dictionary<int, int>>();

  // Use this for initialization
  private void Start()  {
    Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");
    Deserialize();
  }

  // Update is called once per frame
  private void Update() {      
  }

  private void OnApplicationPause(bool pauseStatus) {
    // Pausing saves the same way quitting does.
    if (pauseStatus) {
      OnApplicationQuit();
    }
  }

  private void OnApplicationQuit() {
    CommitChanges();
    Serialize();
  }

  public string GetUsername() {
    return m_username;
  }

  public string GetPassword() {
    return m_password;
  }

  public bool IsRemembered() {
    return m_remember;
  }

  public bool IsLogging() {
    return m_is_logging;
  }

  public string GetLoginError() {
    return m_error;
  }

  public void Login(string username, string password, bool remember) {
    if (m_is_logging) {
      return;
    }
    
    // An empty username logs in as a guest, dropping any previous user's data first.
    if (username.Length < 1) {
      if (m_username.Length > 0) {
        Clear();
      }
      AiMCore.GetSingleton().ShowCategoriesScreen();
      return;
    }    
    
    // A remembered user logging in again under the same name skips the server; only the remember
    // choice is updated.
    if (m_remember && username == m_username) {
      m_remember = remember;
      AiMCore.GetSingleton().ShowCategoriesScreen();
      return;
    }
  
    StartCoroutine(LoginCoroutine(username, password, remember));
  }
  
  public void Logout() {
    if (m_is_logging) {
      return;
    }
  
    // A guest has nothing stored to keep, so the state is just reset.
    if (m_username.Length == 0) {
      Clear();
      return;
    }
  
    // Saving after Clear overwrites the file with empty user data, so the logged-out user is not
    // restored at the next start.
    CommitChanges();
    Clear();
    Serialize();    
  }

  public void SetScore(int module_id, int level_id, int score) {
    // Creates the module map on first use. An existing score for the level is overwritten, not
    // kept as a maximum.
    if (!m_scores.ContainsKey(module_id)) {
      m_scores.Add(module_id, new Dictionary<int, int>());
    }
    if (!m_scores[module_id].ContainsKey(level_id)) {
      m_scores[module_id].Add(level_id, score);
    } else {
      m_scores[module_id][level_id] = score;
    }
  }

  public int GetScore(int module_id, int level_id) {
    if (!m_scores.ContainsKey(module_id)) {
      return 0;
    }
    // Level 0 asks for the module total, which sums the scores for levels 1 to 100; e.g. levels 1,
    // 2 and 0 holding 5, 7 and 9 give 12.
    if (level_id == 0) {
      int s = 0;
      foreach (KeyValuePair<int, int> pair in m_scores[module_id]) {
        if (pair.Key > 0 && pair.Key < 101) {
          s += pair.Value;
        }
      }
      return s;
    }
    if (!m_scores[module_id].ContainsKey(level_id)) {
      return 0;
    }
    return m_scores[module_id][level_id];
  }

  private void Clear() {
    m_username = string.Empty;
    m_password = string.Empty;
    m_remember = false;
    m_is_logging = false;
    m_error = string.Empty;
    m_scores = new Dictionary<int, Dictionary<int, int>>();
  }

  private void CommitChanges() {   
  }
     
  private void Serialize() {
    try {
      // FileMode.Create truncates any previous file. File errors are swallowed, so a failed save
      // leaves the old file or no file.
      using (Stream stream = File.Open(Application.persistentDataPath + c_serialize_path, FileMode.Create, FileAccess.Write)) {
        BinaryWriter writer = new BinaryWriter(stream);
        AiMInternalSerializableUserData serializable_data = new AiMInternalSerializableUserData();
        serializable_data.username = m_username;
        serializable_data.password = m_password;
        serializable_data.remember = m_remember;
        // Assigns the same score map object, not a copy of it.
        serializable_data.scores = m_scores;
        serializable_data.language = AiMCore.GetSingleton().GetCurrentLanguage();
        serializable_data.sound = AiMCore.GetSingleton().IsSoundEnabled();
        WriteUserData(writer, serializable_data);
        writer.Flush();
        stream.Close();
      }
    }
    catch (IsolatedStorageException) {
    }
    catch (IOException) {        
    }
    catch (SerializationException) {        
    }          
  }

  private void Deserialize() {
    // Clears first so that a missing, truncated or foreign file leaves the defaults. Missing and
    // short files raise IOException subclasses, and a bad header raises SerializationException.
    Clear();
    try {
      using (Stream stream = File.Open(Application.persistentDataPath + c_serialize_path, FileMode.Open, FileAccess.Read)) {
        BinaryReader reader = new BinaryReader(stream);
        AiMInternalSerializableUserData serializable_data = ReadUserData(reader);
        stream.Close();
        m_username = serializable_data.username;
        m_password = serializable_data.password;
        m_remember = serializable_data.remember;
        m_scores = serializable_data.scores;
        // Language and sound are applied even when the user below turns out not to be remembered.
        AiMCore.GetSingleton().SetCurrentLanguage(serializable_data.language);
        AiMCore.GetSingleton().SetSoundEnabled(serializable_data.sound);
        // A user saved without remember is discarded on load, though the settings applied above
        // stay.
        if (!m_remember && m_username.Length > 0) {
          Clear();
        }
      }
    }
    catch (IsolatedStorageException) {
    }
    catch (IOException) {        
    }
    catch (SerializationException) {        
    }          
  }

  private static void WriteUserData(BinaryWriter writer, AiMInternalSerializableUserData data) {
    writer.Write(c_serialize_header);
    WriteOptionalString(writer, data.username);
    WriteOptionalString(writer, data.password);
    writer.Write(data.remember);
    WriteOptionalString(writer, data.language);
    writer.Write(data.sound);
    // Null maps are written as empty ones so the counts stay readable.
    Dictionary<int, Dictionary<int, int>> scores = data.scores ?? new Dictionary<int, Dictionary<int, int>>();
    // Layout: the module count, then for each module its id, its level count and its id/score
    // pairs, all as 32-bit integers.
    writer.Write(scores.Count);
    foreach (KeyValuePair<int, Dictionary<int, int>> module in scores) {
      Dictionary<int, int> levels = module.Value ?? new Dictionary<int, int>();
      writer.Write(module.Key);
      writer.Write(levels.Count);
      foreach (KeyValuePair<int, int> level in levels) {
        writer.Write(level.Key);
        writer.Write(level.Value);
      }
    }
  }

  private static AiMInternalSerializableUserData ReadUserData(BinaryReader reader) {
    if (reader.ReadString() != c_serialize_header) {
      throw new SerializationException();
    }
    AiMInternalSerializableUserData data = new AiMInternalSerializableUserData();
    data.username = ReadOptionalString(reader);
    data.password = ReadOptionalString(reader);
    data.remember = reader.ReadBoolean();
    data.language = ReadOptionalString(reader);
    data.sound = reader.ReadBoolean();
    int module_count = reader.ReadInt32();
    for (int i = 0; i < module_count; i++) {
      int module_id = reader.ReadInt32();
      int level_count = reader.ReadInt32();
      Dictionary<int, int> levels = new Dictionary<int, int>();
      for (int j = 0; j < level_count; j++) {
        int level_id = reader.ReadInt32();
        // Duplicate level ids in the file keep the last value instead of throwing.
        levels[level_id] = reader.ReadInt32();
      }
      data.scores[module_id] = levels;
    }
    return data;
  }

  private static void WriteOptionalString(BinaryWriter writer, string value) {
    // A leading bool marks whether a value is present, so null round-trips as null instead of
    // failing in BinaryWriter.Write.
    writer.Write(value != null);
    if (value != null) {
      writer.Write(value);
    }
  }

  private static string ReadOptionalString(BinaryReader reader) {
    if (!reader.ReadBoolean()) {
      return null;
    }
    return reader.ReadString();
  }
 
  private IEnumerator LoginCoroutine(string username, string password, bool remember) {    
    // Network check
    if (!AiMHelpers.IsNetworkOnline()) {
      // When offline, the error shows for 3.5 s and the current user is kept.
      m_error = AiMTranslator.Translate("Network is needed for login!");
      yield return new WaitForSeconds(3.5f);
      m_error = string.Empty;
      yield break;
    } 
  
    // The previous user and their scores are dropped before the request, so a failed login leaves
    // no one logged in.
    Clear();
    m_is_logging = true;    
    WWWForm form = new WWWForm();
    form.AddField("name", username);
    form.AddField("password", password);
    WWW post_request = new WWW(c_login_server_url, form);    
    yield return post_request;
    // Either a request error or an empty reply counts as a failure.
    if (!string.IsNullOrEmpty(post_request.error) || post_request.bytesDownloaded == 0) {
      m_is_logging = false;
      m_error = AiMTranslator.Translate("Error during authentication!");
      yield return new WaitForSeconds(4.5f);
      m_error = string.Empty;
      yield break;
    }    
    // Only the exact reply text "true" counts as success.
    if (post_request.text.Equals("true")) {
      m_username = username;
      m_password = password;
      m_remember = remember;
      // m_is_logging stays true through this 1.5 s pause before the categories screen opens.
      yield return new WaitForSeconds(1.5f);
      m_is_logging = false;
      AiMCore.GetSingleton().ShowCategoriesScreen();
      yield break;
    } else {
      m_is_logging = false;
      m_error = AiMTranslator.Translate("Error, bad username or password!");
      yield return new WaitForSeconds(4.5f);
      m_error = string.Empty;
      yield break;
    }
  }
}
