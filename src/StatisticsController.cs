/*
 * Fills its Text component with up to ten high scores, or a notice when there are none.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StatisticsController : MonoBehaviour {

    private RangListaDAO dao;
    private List<Rang> rangLista;
    private Text highscoreText;

    private void Start () {
        this.dao = new RangListaDAO();
        this.rangLista = this.dao.getFirstN(10);
        this.highscoreText = this.GetComponent<Text>();
        int i = 1;
        if (this.rangLista.Count == 0) {
            this.highscoreText.text = "There are no highscores yet";
        }
        foreach(Rang rang in this.rangLista) {
            // Each row shows the rank, the nickname left-aligned in 10 characters and the score
            // right-aligned in 10. Rows are appended to the existing text.
            this.highscoreText.text += String.Format("{0}    {1, -10}{2, 10}", i++ + ".", rang.Nickname, rang.Score) + Environment.NewLine;
        }
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
