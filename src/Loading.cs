/*
 * Runs once at startup. It caches the Female, Male and Model objects in statics and hides the
 * first two, keeps Model alive across scene loads, and starts loading the class_cloth scene
 * asynchronously.
 */
using UnityEngine;
using SolraTec;

/// <summary>
/// 启动Loading山景
/// </summary>
public class Loading : MonoBehaviour
{
    private string GameScene = "class_cloth";/// <summary>切换的场景名称</summary>
    public static bool bolSend = true;/// <summary>是否可发送消息</summary>
    public static GameObject GoFemale, GoMale, GoModel;

    private void Start()
    {
        // The lookups come before SetActive(false) because GameObject.Find does not return
        // inactive objects.
        GoFemale = GameObject.Find( "Female" );
        GoMale = GameObject.Find( "Male" );
        GoModel = GameObject.Find( "Model" );
        GoFemale.SetActive( false );
        GoMale.SetActive( false );
        DontDestroyOnLoad( GoModel );
        SceneSwitchingS.async = Application.LoadLevelAsync( GameScene );
    }
}
