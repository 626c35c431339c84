/*
 * One scoreboard row. Awake finds the child Texts "pseudo" and "score". Define_pseudo sets the
 * name and also resets the count to 0, and the increase and decrease calls change it by one and
 * redraw it. The count lives in saveScore; the public score string is not touched.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerScoreUIScript : MonoBehaviour {

    public string id_player;
    public string pseudo;
    public string score;
    public int pos;
    private Text pseudoUI;
    private Text scoreUI;
    private int saveScore;



    void Awake()
    {
        pseudoUI = transform.Find("pseudo").GetComponent<Text>();
        scoreUI = transform.Find("score").GetComponent<Text>();
    }

    public void Define_id(string id)
    {
        this.id_player = id;
    }

    public void Define_pseudo(string name)
    {
        this.pseudo = name;
        pseudoUI.text = this.pseudo;
        scoreUI.text = "0";
        saveScore = 0;
    }

    public void Increase_score()
    {
        saveScore++;
        scoreUI.text = saveScore + "";
    }

    public void Decrease_score()
    {
        saveScore--;
        scoreUI.text = saveScore + "";
    }

    public int GetScore()
    {
        return saveScore;
    }

        
}
