/*
 * Checks login, remembered login, logout, SMS codes, registration, password reset and a session
 * ended by a password change, by scripting the ReLogin scene and reading verification codes from
 * AppRun.ServerLog. Tests that create accounts each use their own phone number, because Code takes
 * the first matching log line for a phone and kind. NewUser chains two runs to register an account
 * and return a fresh reset code.
 */
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace ElraNix.Tests
{
    public class AccountTests
    {
        /// <summary>
        /// Msg dumps the message dialog half a second after an action, so each refusal's text lands
        /// in the output, then waits two more seconds before the next step.
        /// </summary>
        const string L = "Canvas/Login/", R = "Canvas/Registered/", Msg = "wait 0.5\ndump MessageShowDialog(Clone)\nwait 2\n";

        static string Login(string name, string pw) => $"type {L}m_pUserName {name}\ntype {L}m_pUserPassWorld {pw}\nclick {L}Click_Login_Button\nwait 1\n";
        static string Fill(string phone, string code, string pw, string pw2) => $"type {R}m_pMobileIphone {phone}\ntype {R}m_pInputYzm {code}\ntype {R}m_pPassword {pw}\ntype {R}m_pRePassword {pw2}\n";
        /// <summary>
        /// Uses the ReLogin scene without a data folder from the test and appends quit.
        /// </summary>
        static string Run(string commands) => AppRun.Run(commands + "quit\n", scene: "ReLogin");

        /// <summary>The SMS code the server sent to phone for kind (register or reset).</summary>
        static string Code(string phone, string kind = "register")
        {
            // The phone is inserted into the pattern as is, which works for plain digits; for
            // "[SMS] to 13700000011: verification code 123456 (register" the group gives 123456.
            var re = new Regex(@"\[SMS\] to " + phone + @": verification code (\d+) \(" + kind);
            // Polls the server log for up to 50 times 100 ms, five seconds; if no code turns up,
            // Groups[1].Value gives an empty string.
            for (int i = 0; i < 50 && !re.IsMatch(AppRun.ServerLog); i++) Thread.Sleep(100);
            return re.Match(AppRun.ServerLog).Groups[1].Value;
        }

        /// <summary>Registers phone with password pw, then asks for a reset code; returns that code.</summary>
        static string NewUser(string phone, string pw)
        {
            // The first run only asks for a registration code, so Code can read it from the server
            // log before the second run.
            Run($"click {L}Click_Registered_Button\ntype {R}m_pMobileIphone {phone}\nclick {R}Click_SendCode\n");
            // The second run registers with that code, then opens forgot password and asks for a
            // reset code without typing the phone again.
            Run($"click {L}Click_Registered_Button\n{Fill(phone, Code(phone), pw, pw)}click {R}Click_Registered\nclick {L}Click_ForgotPassword_Button\nclick {R}Click_SendCode\n");
            return Code(phone, "reset");
        }

        [Fact]
        public void LoginKeepsTheUserAndShowsEachRefusal()
        {
            // An explicit data folder lets the test read playerprefs.txt afterwards.
            var data = System.IO.Directory.CreateTempSubdirectory("elranix").FullName;
            // The script shows a connection error first, then a wrong password, an unknown user,
            // and finally a login with the auto-login toggle on.
            var output = AppRun.Run("network none\n" + Login("13800138000", "test1234") + Msg + "network wifi\n" + Login("13800138000", "wrong") + $"dump {L}m_pUserPassWorldPrompt\nclick {L}ClosePrompt\n" + Login("13900000999", "x") + $"dump {L}m_pUserNamePrompt\n"
                + $"click {L}m_pAutoLoginToggle\n" + Login("13800138000", "test1234") + "dump Canvas/UIMainSwitch/Main\nquit\n", data, "ReLogin");
            Assert.Contains("m_pShowMsg \"网络连接错误！\"", output); // no connection: the user is told
            Assert.Contains("m_pUserPassWorldPrompt \"密码错误\"", output);
            Assert.Contains("m_pUserNamePrompt \"用户不存在\"", output);
            Assert.Contains("A1户型", output); // the house list, asked for with the token kept
            // The remembered login stores both the user name and the password as plain entries.
            var prefs = System.IO.File.ReadAllText(System.IO.Path.Combine(data, "playerprefs.txt"));
            Assert.Contains("UserName=13800138000", prefs);
            Assert.Contains("Password=test1234", prefs);
        }

        [Fact]
        public void RememberedLoginLogsInAndLogOutEndsIt()
        {
            var data = System.IO.Directory.CreateTempSubdirectory("elranix").FullName;
            // The first run saves a remembered login into data; the second, in the same folder,
            // must open on the main view without logging in.
            AppRun.Run($"click {L}m_pAutoLoginToggle\n" + Login("13800138000", "test1234") + "quit\n", data, "ReLogin");
            var output = AppRun.Run("wait 1\ndump Canvas/UIMainSwitch/Main/Click_More\nclick Click_More\nclick Click_LoginOut\nwait 1\ndump Canvas/Login\nquit\n", data, "ReLogin");
            Assert.Contains("> dump Canvas/UIMainSwitch/Main/Click_More\nClick_More\n", output);
            Assert.Contains("m_pUserName [input: \"13800138000\"]", output);
            // A third run in the same folder must start on the Login panel, so logging out also
            // removed the remembered login.
            output = AppRun.Run("wait 1\ndump\nquit\n", data, "ReLogin");
            Assert.Contains("  Login\n", output);
        }

        [Fact]
        public void SendCodeShowsTheServersAnswer()
        {
            // One send code for an already registered phone, a new phone, an immediate repeat for
            // it, an unknown phone on forgot password, and a send with no network.
            var output = Run($"click {L}Click_Registered_Button\ntype {R}m_pMobileIphone 13800138000\nclick {R}Click_SendCode\n{Msg}type {R}m_pMobileIphone 13700000001\nclick {R}Click_SendCode\n{Msg}click {R}Click_SendCode\n{Msg}"
                + $"click {L}Click_ForgotPassword_Button\ntype {R}m_pMobileIphone 13700000002\nclick {R}Click_SendCode\n{Msg}network none\nclick {R}Click_SendCode\n{Msg}");
            Assert.Contains("手机号已经被注册！", output);
            Assert.Contains("发送成功，请注意查收！", output);
            Assert.Contains("请60秒后重试！", output);
            Assert.Contains("手机号不存在！", output);
            Assert.Contains("m_pShowMsg \"发送失败\"", output); // no connection
            Assert.Matches(@"\[SMS\] to 13700000001: verification code \d{6} \(register", AppRun.ServerLog);
        }

        [Fact]
        public void RegisterRefusesThenRegistersAndLogsIn()
        {
            const string phone = "13700000011";
            Run($"click {L}Click_Registered_Button\ntype {R}m_pMobileIphone {phone}\nclick {R}Click_SendCode\n");
            var code = Code(phone);
            // The wrong code is chosen so it can never equal the real one: 111111 if the server
            // sent 000000, otherwise 000000.
            var output = Run($"click {L}Click_Registered_Button\nclick {R}Click_Registered\n{Msg}{Fill(phone, code == "000000" ? "111111" : "000000", "pw1", "pw1")}click {R}Click_Registered\n{Msg}"
                + $"{Fill(phone, code, "pw1", "pw2")}click {R}Click_Registered\n{Msg}network none\n{Fill(phone, code, "pw1", "pw1")}click {R}Click_Registered\n{Msg}network wifi\n{Fill(phone, code, "pw1", "pw1")}click {R}Click_Registered\ndump {R}m_pRegisteredOK_Plane\nclick Click_RegisteredClose\nwait 1\ndump Canvas/UIMainSwitch/Main/Click_More\n");
            Assert.Contains("参数不能为空", output);
            Assert.Contains("验证码错误", output);
            Assert.Contains("两次输入密码不一致", output);
            Assert.Contains("m_pShowMsg \"注册失败\"", output); // no connection
            Assert.Contains("m_pRegisteredText \"恭喜您已成功注册账号\"", output);
            Assert.Contains("> dump Canvas/UIMainSwitch/Main/Click_More\nClick_More\n", output);
        }

        [Fact]
        public void ResetPasswordRefusesThenChangesIt()
        {
            const string phone = "13700000021";
            // NewUser registers the phone with the old password and returns a reset code that the
            // later Fill calls reuse.
            var code = NewUser(phone, "old111");
            // The reset is refused for mismatched passwords and again with no network, then
            // succeeds; the old password must then be refused and the new one accepted.
            var output = Run($"click {L}Click_ForgotPassword_Button\n{Fill(phone, code, "new222", "new333")}click {R}Click_Registered\n{Msg}network none\nclick {R}Click_Registered\n{Msg}network wifi\n{Fill(phone, code, "new222", "new222")}click {R}Click_Registered\ndump {R}m_pRegisteredOK_Plane\n"
                + $"click {R}Click_BackButton\n" + Login(phone, "old111") + $"dump {L}m_pUserPassWorldPrompt\n" + Login(phone, "new222") + "dump Canvas/UIMainSwitch/Main/Click_More\n");
            Assert.Contains("两次输入密码不一致", output);
            Assert.Contains("m_pShowMsg \"操作失败\"", output); // no connection
            Assert.Contains("m_pRegisteredText \"修改密码成功\"", output);
            Assert.Contains("m_pUserPassWorldPrompt \"密码错误\"", output);
            Assert.Contains("> dump Canvas/UIMainSwitch/Main/Click_More\nClick_More\n", output);
        }

        [Fact]
        public void RefusedTokenAsksForANewLogin()
        {
            const string phone = "13700000031";
            var code = NewUser(phone, "old111");
            // a password change ends the session the app still holds
            var output = Run(Login(phone, "old111") + $"scene ReLogin\nclick {L}Click_ForgotPassword_Button\n{Fill(phone, code, "new222", "new222")}click {R}Click_Registered\n"
                + "scene start\nclick Click_More\nclick Click_MyDoc\nwait 1\ndump ReLogin_Canvas(Clone)\nclick ClickCancel\nwait 0.1\ndump ReLogin_Canvas(Clone)\nclick Click_More\nclick Click_MyColl\nwait 1\nclick ClickOK\nwait 1\ndump Canvas/Login\n");
            // Opening My Documents with the ended session must show the relogin dialog, whose
            // first child is ClickOK.
            Assert.Contains("> dump ReLogin_Canvas(Clone)\nReLogin_Canvas(Clone)\n  ClickOK\n", output);
            // After ClickCancel the dialog must be gone, which the dump reports as no object.
            Assert.Contains("> dump ReLogin_Canvas(Clone)\n! no object", output);
            Assert.Contains("> dump Canvas/Login\nLogin\n", output);
        }
    }
}
