using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Stands before the store: a product of two numbers, too hard for a small child, with three
/// answers to tap. The right one goes on to the purchase; a wrong one closes the dialog.
/// </summary>
public class ParentalGate : MonoBehaviour
{
    public BundlePreviewPanel previewPanel;
    public Text question;
    public ButtonBase[] answerButtons;  // Each button's icon is the Text of its answer.

    static System.Random random = new System.Random();
    int rightAnswer;

    public void showPanel()
    {
        int a = random.Next(3, 10);
        int b = random.Next(3, 10);
        rightAnswer = random.Next(answerButtons.Length);
        question.text = ContentData.getLabelText("parentalGate") + " " + a + " × " + b + "?";
        for (int i = 0; i < answerButtons.Length; i++)
        {
            int answer = i;
            // The wrong answers are the neighbouring multiples of b, so none of them is right.
            answerButtons[i].icon.GetComponent<Text>().text = ((a + i - rightAnswer) * b).ToString();
            answerButtons[i].callback = () => choose(answer);
            answerButtons[i].setEnable(true);
        }
        gameObject.SetActive(true);
    }

    public void hidePanel()
    {
        gameObject.SetActive(false);
    }

    void choose(int answer)
    {
        if (answer == rightAnswer)
        {
            previewPanel.purchaseBundle();
        }
        else
        {
            previewPanel.closePanel();
        }
    }
}
