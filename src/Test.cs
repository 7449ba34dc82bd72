/*
 * Debug GUI that reads an integer amount, computes Salary when the button is pressed and shows the
 * result.
 */
using UnityEngine;

public class Test : MonoBehaviour
{
    int money = 0;
    int sum = 0;
    void OnGUI()
    {
        // Text that is not a number leaves the amount as it was.
        int amount;
        if (int.TryParse(GUILayout.TextField(money.ToString(), 20, GUILayout.Width(200)), out amount))
        {
            money = amount;
        }
        if (GUILayout.Button("计算"))
        {
            sum = Salary(money);
        }
        GUILayout.TextField(sum.ToString(), 20, GUILayout.Width(200));
    }

    /// <summary>
    /// Amounts below 20000 give 0. Reaching 20000 gives 400, and each further full 10000 adds 300,
    /// then 400, and so on. For example, 35000 leaves 15000, which gives 400, then 5000 adds 300,
    /// for 700.
    /// </summary>
    int Salary(int money)
    {
        money = money - 20000;
        int salary = 0;
        int rate = 2;
        if (money >= 0)
        {
            salary += 400;
            while (money >= 0)
            {
                money -= 10000;
                if (money >= 0)
                {
                    salary += ++rate * 100;
                }
            }
        }
        return salary;
    }
}
