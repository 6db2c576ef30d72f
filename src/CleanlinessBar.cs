/*
 * Keeps the cleanliness bar and score. Each frame it gathers colliders on contaminationLayer and
 * costs score once per newly seen one. It forgets entries that are destroyed or moved off the
 * layer, so they count again if they return. Cats, cleaning and pests call AddScore,
 * CleaningAddScore and ReduceScore, and the displayed number steps toward Score by
 * ScoreIncreaseRate per frame.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CleanlinessBar : MonoBehaviour
{
    public float reductionAmount = 0.1f;
    public float recoveryAmount = 0.1f;
    public LayerMask contaminationLayer;
    public Image cleanlinessImage;

    /// <summary>
    /// Colliders already charged for; a collider costs score only once while it stays listed.
    /// </summary>
    public List<Collider2D> processedObjects = new List<Collider2D>();
    public bool everythingIsClean;

    public int Score;
    public TextMeshProUGUI ScoreCount;
    public int ScoreIncreaseRate;
    public int modifier;

    private void Start()
    {
        if (cleanlinessImage == null)
        {
            Debug.LogError("CleanlinessBar script requires an Image component.");
            return;
        }
    }

    private void Update()
    {
        // Check for new Collider2D objects within the detection radius
        Collider2D[] colliders = Physics2D.OverlapCircleAll(transform.position, float.MaxValue, contaminationLayer);
        // A radius of float.MaxValue makes the overlap cover the whole scene.
        foreach (Collider2D collider in colliders)
        {
            // Check if the object hasn't been processed before
            if (collider != null && !processedObjects.Contains(collider))
            {
                // Add the Collider2D object to the processed list
                processedObjects.Add(collider);

                // Check if the layer of the Collider2D object matches the contamination layer
                if (IsObjectOnContaminationLayer(collider))
                {
                    ReduceScore();
                }
            }
        }

        // Walking backwards lets RemoveAt run without skipping entries. Unity's == reports
        // destroyed colliders as null.
        for (int i = processedObjects.Count - 1; i >= 0; i--)
        {
            if (processedObjects[i] == null || !IsObjectOnContaminationLayer(processedObjects[i]))
            {
                processedObjects.RemoveAt(i);
            }
        }
        if (cleanlinessImage.fillAmount < 1)
        {
            everythingIsClean = false;
        }
        else
        {
            everythingIsClean = true;
        }

        // ScoreCount.text must always hold a whole number, or int.Parse throws.
        if (int.Parse(ScoreCount.text) < Score || int.Parse(ScoreCount.text) > Score)
        {
            UpdateScore();
        }
    }
    /// <summary>
    /// Example: shown 0, Score 250, rate 100 steps the display to 100, 200, 250 over three frames,
    /// never overshooting.
    /// </summary>
    private void UpdateScore()
    {
        if (int.Parse(ScoreCount.text) < Score)
        {
            ScoreCount.text = Mathf.Min(int.Parse(ScoreCount.text) + ScoreIncreaseRate, Score).ToString();
        }
        else
        {
            ScoreCount.text = Mathf.Max(int.Parse(ScoreCount.text) - ScoreIncreaseRate, Score).ToString();
        }
    }
    /// <summary>
    /// Example: modifier 20 subtracts 80. The bar floors at 0, while Score can go negative.
    /// </summary>
    public void ReduceScore()
    {
        // Reduce the fillAmount of the cleanlinessImage
        cleanlinessImage.fillAmount = Mathf.Max(0f, cleanlinessImage.fillAmount - reductionAmount);
        Score -= 100 - modifier;
    }
    /// <summary>
    /// The bar only recovers when the score is non-negative after the 200 is added.
    /// </summary>
    public void AddScore()
    {
        Score += 200;
        if (Score >= 0)
        {
            Debug.Log("gg");
            cleanlinessImage.fillAmount = Mathf.Min(1f, cleanlinessImage.fillAmount + recoveryAmount);
            Debug.Log("test");
        }
    }
    public void CleaningAddScore()
    {
        Score += 100;
        if (Score >= 0)
        {
            cleanlinessImage.fillAmount = Mathf.Min(1f, cleanlinessImage.fillAmount + recoveryAmount);
        }
    }


    /// <summary>
    /// Bit test against the mask: an object on layer 8 passes when bit 1 &lt;&lt; 8 is set.
    /// </summary>
    private bool IsObjectOnContaminationLayer(Collider2D obj)
    {

        // Check if the object is on the contamination layer
        return (contaminationLayer.value & (1 << obj.gameObject.layer)) != 0;
    }
}
