// Stand-in for Umeng game analytics (Umeng.GA, the Unity SDK): logs each thing it is told; nothing is sent.
using UnityEngine;

namespace Umeng
{
    public class GA
    {
        public enum BonusSource { RMB购买 = 1, 任务奖励, 兑换码, 关卡获得, 成就奖励, 登陆奖励, 礼包奖励, 转盘抽奖 }
        public enum PaySource { AppStore = 1, 支付宝, 网银, 财付通, 移动, 联通, 电信, Paypal }

        static void Record(string str)
        {
            Debug.Log("Umeng.GA " + str);
        }

        public static void Event(string eventId) { Record("Event " + eventId); }
        public static void Event(string eventId, string label) { Record("Event " + eventId + " " + label); }
        public static void Pay(double cash, PaySource source, string item, int amount, double price) { Record("Pay " + cash + " " + source + " " + item + " " + amount + " " + price); }
        public static void Buy(string item, int amount, double price) { Record("Buy " + item + " " + amount + " " + price); }
        public static void Use(string item, int amount, double price) { Record("Use " + item + " " + amount + " " + price); }
        public static void Bonus(double coin, BonusSource source) { Record("Bonus " + coin + " " + source); }
        public static void Bonus(string item, int amount, double price, BonusSource source) { Record("Bonus " + item + " " + amount + " " + price + " " + source); }
        public static void StartLevel(string level) { Record("StartLevel " + level); }
        public static void FinishLevel(string level) { Record("FinishLevel " + level); }
        public static void FailLevel(string level) { Record("FailLevel " + level); }
    }
}
