/*
 * Runs the SendEmailPro entry point end to end against the file-based Exchange stub. It first
 * writes the password, today's report and recipient list at fixed D: paths. It then checks that
 * exactly one .eml was delivered to the domain folder, with the expected recipients and the report
 * lines joined into the body.
 */
using System;
using System.IO;
using System.Reflection;
using Xunit;

namespace SendEmailPro.Tests
{
    public class ProgramTests
    {
        [Fact]
        public void SendsTodaysReportToLastLineOfNames()
        {
            string dir = Directory.CreateTempSubdirectory().FullName;
            // The stub maps mail.example to a folder under the working directory, so the .eml
            // lands in dir\mail.example.
            Directory.SetCurrentDirectory(dir);
            Directory.CreateDirectory("mail.example");
            File.WriteAllLines("D:\\TestStand_IPU02\\dist\\teststand_sendemail\\password.txt", new[] { "secret", "other" });
            // The yyyy-M-d format writes month and day without zero padding.
            File.WriteAllLines("D:\\TestStand_IPU02\\report\\自动化测试报告[" + DateTime.Now.ToString("yyyy-M-d") + "].html", new[] { "<p>one</p>", "<p>two</p>" });
            File.WriteAllLines("D:\\TestStand_IPU02\\emailname.txt", new[] { "old@mail.example", "a@mail.example;b@mail.example" });

            Assembly.Load("SendEmailPro").EntryPoint.Invoke(null, new object[] { new string[0] });

            string eml = File.ReadAllText(Assert.Single(Directory.GetFiles("mail.example")));
            // Expects the semicolon-separated addresses on the last line to become separate To
            // recipients, and the earlier line to be ignored.
            Assert.Contains("To: a@mail.example, b@mail.example\r\n", eml);
            Assert.DoesNotContain("old@", eml);
            Assert.Contains("<p>one</p><p>two</p>", eml);
        }
    }
}
