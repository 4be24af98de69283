using System;
using Dratelor.AutoSearch.Enums;

namespace Dratelor.AutoSearch.Winform.Core.HttpApis.Dto
{
    public class LoginInput
    {
        public string Mobile { get; set; }

        public string Password { get; set; }
    }

    public class RegisterDto
    {
        public string Mobile { get; set; }

        public string Password { get; set; }

        public string SmsCode { get; set; }
    }

    public class ForgetPasswordInput
    {
        public string Mobile { get; set; }

        public string Password { get; set; }

        public string SmsCode { get; set; }
    }

    public class GetOrderInput
    {
        public DateTime BeginTime { get; set; }

        public int Limit { get; set; }

        public OrderStatus Status { get; set; }
    }

    public class OrderBuyInput
    {
        public int LevelId { get; set; }

        public int Month { get; set; }
    }

    public class ReNewInput
    {
        public int Month { get; set; }
    }

    public class RiseLevelInput
    {
        public int LevelId { get; set; }

        public int Month { get; set; }
    }

    public class OrderCheckInput
    {
        public long Id { get; set; }
    }
}
