using UnityEngine;
using UnityEngine.UI;

public class ItemLeaderboard : MonoBehaviour {

    public Text _txtName;
    public Text _txtRank;
    public Text _txtScore;

    public GameObject _meMark;

    public void SetIndex(int index)
    {
        gameObject.name = "Item" + index;
    }

    public void SetData(int rank, string name, string score, bool me)
    {
        _txtRank.text = rank.ToString();
        _txtName.text = name;
        _txtScore.text = score;
        _meMark.SetActive(me);
    }
}
