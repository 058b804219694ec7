using UnityEngine;

//싱글톤을 구현 할 때 사용 하는 자주 사용하는 코드들을 한곳으로 합쳐서 코드량을 줄이자
public class Singleton<t> : MonoBehaviour where t : MonoBehaviour
{
    protected static t instance;
    static bool appIsClosing = false;
    /// <summary>
    /// Finds the instance lazily by searching the scene and returns null when none exists.
    /// </summary>
    public static t GetInstance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(t)) as t;
                if (instance == null)
                {
                    Debug.Log("Nothing!!");
                    return null;
                }
            }
            return instance;
        }
    }
    /// <summary>
    /// The instance persists across scene loads. When another already exists, the newer one
    /// destroys itself, yet the instance found first still stays cached.
    /// </summary>
    public void Awake()
    {
        // 씬이 넘어가도 사라지지 않는다
        DontDestroyOnLoad(this);
        // Instance에 파괴 되지 않고 있는 게임 오브젝트가 있는 확인한다
        if (FindObjectsOfType(GetType()).Length > 1)
        {
            // 생성된 게임 오브젝트를 제거한다
            Destroy(gameObject);
        }
    }
    protected virtual void OnApplicationQuit()
    {
        appIsClosing = true;
    }
}
