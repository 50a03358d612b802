/*
 * Opens the leaderboard popup with a scale-in tween, fetches the board from the server, and fills
 * reused row items from the returned JSON. The stored user name is normalized first. The fetch
 * runs as a coroutine whose callback hands the raw text to ReadData, and the player's own row
 * updates the saved best score. The change-name button swaps popups, while the close button and
 * the Escape key shrink the border before deactivating.
 */
using DG.Tweening;
using SimpleJSON;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class LeaderboardController : MonoBehaviour {

   [SerializeField]
   private Transform _myBorder;

    [SerializeField]
    private Text _txtLoading;

    [SerializeField]
    private GameObject _changeNamePopup;

    [SerializeField]
    private Sprite[] _imgCups;
    int modeID;

    string _myName;
    int _myScore;

    ItemLeaderboard[] _listItems = new ItemLeaderboard[11];

    public GameObject parentItem;

    [SerializeField]
    private GameObject _itemPrefabs;

    GameObject _tempgameObject;

    int topScore = 0;

    void OnEnable()
    {
        _changeNamePopup.SetActive(false);
        _myBorder.localScale = Vector3.one * 0.5f;
        _myBorder.DOScale(1, 0.3f).SetEase(Ease.OutBack);

        _myName = PlayerPrefsController.GetStringData("USER_NAME", "Guest");
        // A stored name longer than 15 characters is decrypted and its first 7 characters are
        // dropped; the result is saved back so later opens skip this step.
        if (_myName.Length > 15)
        {
            _myName = StringCipher.Decrypt(_myName).Substring(7);
            PlayerPrefsController.SetStringData("USER_NAME", _myName);
        }

        _txtLoading.text = "Loading data...";
        // Rows kept from an earlier open are blanked so stale entries don't show while loading.
        for (int i = 0; i < _listItems.Length; i++)
        {
            if (_listItems[i] != null)
            {
                _listItems[i]._txtName.text = string.Empty;
                _listItems[i]._txtRank.text = string.Empty;
                _listItems[i]._txtScore.text = string.Empty;
            }
        }

        BaseService.LogEvent("Leaderboard");
        StartCoroutine(LoadData());
        
    }

    public IEnumerator LoadData()
    {
        modeID = 14;

        yield return StartCoroutine(HTTPControllerScript.SubmitScore(1, _myName, modeID, result =>
        {
            ReadData(result);
        }));
    }

    internal void ReadData(string data) {

       
        if (string.IsNullOrEmpty(data))
        {
            _txtLoading.text = "Data error!";
            return;
        }

        _txtLoading.text = string.Empty;

        // The raw text is trimmed before parsing by removing its first and its second-to-last
        // characters, so "abcde" becomes "bce".
        data = data.Remove(0, 1);
        data = data.Remove(data.Length - 2, 1);
        JSONNode root = JSONNode.Parse(data);

        JSONArray list = root["data"].AsArray;
        int id = 0;
        foreach (JSONNode node in list.Children)
        {
            if (node["me"].AsBool)
            {
                int _score = node["score"].AsInt;
                // A score of exactly 1 is not written to BEST_SCORE.
                if (_score != 1)
                {
                    PlayerPrefsController.SetStringData("BEST_SCORE", _score.ToString());
                }
            }

            // Row objects are created only the first time an index is needed and are reused on
            // later loads.
            if (_listItems[id] == null)
            {
                _tempgameObject = Instantiate(_itemPrefabs);
                _tempgameObject.transform.SetParent(parentItem.transform);
                _tempgameObject.transform.localScale = Vector3.one;
                _listItems[id] = _tempgameObject.GetComponent<ItemLeaderboard>();
                _listItems[id].SetIndex(id);
            }
            _listItems[id].SetData(node["stt"].AsInt, node["name"].Value, node["score"].Value, node["me"].AsBool);

            id++;
        }

    }

    public void BtnClick(int id)
    {
        if (id == 0)
        {
            _changeNamePopup.SetActive(true);
            gameObject.SetActive(false);
        }
        else if (id == 1)
        {
            _myBorder.DOScale(0.3f, 0.3f).SetEase(Ease.InOutBack).OnComplete(DeactivePopup);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            _myBorder.DOScale(0.3f, 0.3f).SetEase(Ease.InOutBack).OnComplete(DeactivePopup);
        }
    }

    void DeactivePopup()
    {
        gameObject.SetActive(false);
    }
}
