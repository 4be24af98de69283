using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Tile;
using Dratelor.AutoSearch.Enums;
using Dratelor.AutoSearch.Winform.Core;
using Dratelor.AutoSearch.Winform.Core.Common;
using Dratelor.AutoSearch.Winform.Core.HttpApis;
using Dratelor.AutoSearch.Winform.Core.HttpApis.Dto;
using Dratelor.AutoSearch.Winform.Core.HttpApis.Models;
using Dratelor.AutoSearch.Winform.Main;
using Dratelor.AutoSearch.Winform.Main.Forms;
using Dratelor.AutoSearch.Winform.Main.Modules;
using Xunit;

namespace Dratelor.AutoSearch.Tests
{
    /// <summary>
    /// Change password, the member centre, buying, renewing, upgrading and paying.
    /// </summary>
    public class MemberTests : IClassFixture<ServerFixture>
    {
        private readonly ServerFixture server;

        public MemberTests(ServerFixture server)
        {
            this.server = server;
            Global.ApiHost = server.Host;
        }

        /// <summary>
        /// A new signed-in member, with paid months of a level when asked.
        /// </summary>
        private MemberInfo SignUp(int level = 1, params int[] paidMonths)
        {
            // The mobile is 136 followed by eight random digits, e.g. 42 gives 13600000042, which
            // keeps these numbers apart from the 135 numbers MainWindowTests registers.
            var mobile = "136" + new Random().Next(100000000).ToString("D8");
            var code = CommonApis.GetVerifyCode();
            CommonApis.GetSmsCodeForRegister(mobile, code.Md5Key, HttpHelper.Get<string>("test/VerifyCode/Peek?Key=" + code.Md5Key));
            MemberApis.Register(new RegisterDto { Mobile = mobile, Password = "secret1", SmsCode = Ui.LastSmsCode(server, mobile) });
            var auth = MemberApis.Login(new LoginInput { Mobile = mobile, Password = "secret1" });
            Global.token = auth.AccessToken;
            // Each month count becomes its own order for the same level, marked paid at once, so
            // SignUp(3, 30, 30) buys two 30-month terms of level 3.
            foreach (var month in paidMonths)
            {
                MarkPaid(OrderApis.Buy(new OrderBuyInput { LevelId = level, Month = month }));
            }
            Global.ServerDateTime = DateTimeApis.GetDateTime();
            Global.mainForm = new frmMain();
            // The member is fetched after the purchases, so its Level and RemainingPrice reflect
            // the paid orders.
            Global.CurrentMember = MemberApis.GetMemberByUserId(auth.UserId);
            return Global.CurrentMember;
        }

        private static void MarkPaid(OrderInfo order)
        {
            // A test-only server call marks the order paid without any real payment, with an empty
            // object sent as the body.
            HttpHelper.Post<OrderInfo>("test/Order/MarkPaid?Id=" + order.Id, new { });
        }

        /// <summary>
        /// Answers the payment window: pays the order through the test-only call, or closes it unpaid.
        /// </summary>
        private static Action<Form> Pay(bool paid)
        {
            return form =>
            {
                if (form is frmOrderPay)
                {
                    if (paid)
                    {
                        // Reads the window's private order field, so the order this window created
                        // is the one marked paid.
                        MarkPaid(Ui.Field<OrderInfo>(form, "order"));
                    }
                    else
                    {
                        form.Close();
                    }
                }
                else if (form is frmOrderBuy)
                {
                    // BeginInvoke queues the OK click on the buy window's thread, so the click
                    // runs from that window's message loop after this handler returns, not inside
                    // it.
                    form.BeginInvoke(new Action(() => Ui.Click(form, "btn_ok")));
                }
            };
        }

        [Fact]
        public void PasswordIsChangedWithTheSmsCheck()
        {
            var member = SignUp();
            // With picture codes on, asking for the SMS code opens the verification window, which
            // the handler passed as the second argument fills in.
            Global.EnableVerifyCode = true;
            var form = new frmChangePassword();
            form.Show();
            var module = Ui.Field<ChangePasswordModule>(form, "changePasswordModule");
            Ui.Answer(() => Ui.Click(module, "btn_code"), dialog => Ui.TypePictureCode((frmVerificationCode)dialog));
            Ui.Field<Control>(module, "txt_password").Text = "changed1";
            Ui.Field<Control>(module, "txt_password2").Text = "changed1";
            Ui.Field<Control>(module, "txt_smscode").Text = Ui.LastSmsCode(server, member.Mobile);

            // The success message must be the only message shown, and the form must be disposed
            // afterwards.
            Assert.Equal(new[] { "密码修改成功！" }, Ui.Answer(() => Ui.Click(module, "btn_ok")));

            Assert.True(form.IsDisposed);
            Assert.Equal(member.UserId, MemberApis.Login(new LoginInput { Mobile = member.Mobile, Password = "changed1" }).UserId);
        }

        [Fact]
        public void MemberCentreShowsTheLevelAndBuysAPaidLevel()
        {
            SignUp();
            var centre = new MemberCenter();
            centre.Init();
            var view = Ui.Field<MemberInfoView>(centre, "memberInfoView1");
            var levels = Ui.Field<MemberLevelInfo>(view, "memberLevelInfo1");
            Assert.Equal("注册会员", Ui.Field<LabelControl>(view, "lbl_level").Text);
            // A registered member's daily query bar goes up to 5, the limit behind the 3/5 label
            // in MainWindowTests, and the upgrade button is off on the free level.
            Assert.Equal(5, Ui.Field<ProgressBarControl>(view, "pbc_querycount").Properties.Maximum);
            Assert.False(Ui.Field<SimpleButton>(view, "btn_upgrade").Enabled);
            // The level tiles: no buy button on the free level.
            var tiles = Ui.Field<TileView>(levels, "tileView1");
            // The private customize handler is called directly with rows 0 and 1; it must hide the
            // button on row 0, the free level, and leave the gold level's button on row 1 visible.
            var customize = levels.GetType().GetMethod("tileView1_ContextButtonCustomize", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            var free = new TileViewContextButtonCustomizeEventArgs(0, new ContextButton());
            var gold = new TileViewContextButtonCustomizeEventArgs(1, new ContextButton { Visibility = ContextItemVisibility.Visible });
            customize.Invoke(levels, new object[] { tiles, free });
            customize.Invoke(levels, new object[] { tiles, gold });
            Assert.Equal(ContextItemVisibility.Hidden, free.Item.Visibility);
            Assert.Equal(ContextItemVisibility.Visible, gold.Item.Visibility);

            // An order closed unpaid leaves the level as it is; a paid one raises it.
            Ui.Answer(() => Ui.Click(view, "btn_buy"), Pay(false));
            Assert.Equal("注册会员", Ui.Field<LabelControl>(view, "lbl_level").Text);
            Assert.Equal(new[] { "支付成功！" }, Ui.Answer(() => Ui.Click(view, "btn_buy"), Pay(true)));
            Assert.Equal("黄金会员", Ui.Field<LabelControl>(view, "lbl_level").Text);
            Assert.Equal(2, Global.CurrentMember.Level);

            var orders = Ui.Field<OrderListModule>(centre, "orderListModule1");
            // Filtering by the unpaid status finds exactly that first order, priced 39.8.
            Ui.Field<ImageComboBoxEdit>(orders, "icbx_status").EditValue = (int)OrderStatus.Unpaid;
            orders.RefreshData();
            var grid = Ui.Field<GridView>(orders, "gridView1");
            var unpaid = (OrderInfo)grid.GetRow(0);
            Assert.Equal(OrderStatus.Unpaid, unpaid.Status);
            Assert.Null(grid.GetRow(1));
            Assert.Equal(39.8m, unpaid.Money);
        }

        [Fact]
        public void UpgradeCreditsTheRemainingValue()
        {
            // Level 2 with one paid 30-month order, so the member has a remaining value to credit
            // against level 3.
            var member = SignUp(2, 30);
            var form = new frmOrderRise();
            form.SetLevel(3);
            var module = Ui.Field<OrderRiseModule>(form, "orderRiseModule1");
            var pay = Pay(false);
            var months = Ui.Field<RadioGroup>(module, "rgp_month");

            // Terms the balance already covers are disabled; the first one it doesn't is chosen.
            Assert.Equal(20, months.EditValue);
            Assert.Equal(new[] { false, false, false, false, true, true }, months.Properties.Items.Cast<RadioGroupItem>().Select(t => t.Enabled));
            var balance = member.RemainingPrice;
            // The money line shows the full price, the balance and the difference, each with N2:
            // 20 months at 69.8 are 1396.00, so a balance of 500.00 would read 1,396.00 - 500.00 =
            // ￥896.00 under an English culture.
            Assert.Equal(string.Format("{0} - {1} = ￥{2}", (69.8m * 20).ToString("N2"), balance.ToString("N2"), (69.8m * 20 - balance).ToString("N2")),
                Ui.Field<LabelControl>(module, "lbl_money").Text);

            // The handler first sees the upgrade form itself and queues its OK click; the payment
            // window that follows is closed unpaid, and the upgrade form must then return Cancel.
            Ui.Answer(() => Assert.Equal(DialogResult.Cancel, form.ShowDialog()),
                dialog => { if (dialog == form) form.BeginInvoke(new Action(() => Ui.Click(module, "btn_ok"))); else pay(dialog); });

            // The unpaid order carries the difference, not the full price, and it is for level 3.
            var order = OrderApis.GetOrderList(new GetOrderInput { Status = OrderStatus.Unpaid }).Single();
            Assert.Equal(69.8m * 20 - balance, order.Money);
            Assert.Equal(3, order.LevelId);
        }

        [Fact]
        public void RenewAndLowerLevelsAreRefused()
        {
            SignUp(3, 30, 30);
            var view = new MemberInfoView();
            view.Init();
            // Two paid 30-month terms are expected to reach the longest term allowed, so renewing
            // is refused with this message.
            Assert.Equal(new[] { "你当前会员有限期已达上限，无需续费！" }, Ui.Answer(() => Ui.Click(view, "btn_renew")));

            var levels = Ui.Field<MemberLevelInfo>(view, "memberLevelInfo1");
            var click = levels.GetType().GetMethod("tileView1_ContextButtonClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            // TileViewItem has no public constructor, so the item for row 1, the gold tile, is
            // built through a non-public one; a level 3 member who clicks buy on it is refused,
            // because gold is the lower level.
            var gold = Activator.CreateInstance(typeof(TileViewItem), System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new object[] { 1 }, null);
            Assert.Equal(new[] { "你目前的会员级别比[黄金会员]高，不能购买！" },
                Ui.Answer(() => click.Invoke(levels, new object[] { null, new ContextItemClickEventArgs(new ContextButton(), gold) })));
        }
    }
}
