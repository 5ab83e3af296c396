/*
 * Emails a dated test report through Exchange Web Services. Main waits 15 seconds and reads the
 * account password from the first line of a text file. It then authenticates, finds the service
 * URL by autodiscovery, and builds a message whose subject and HTML body file name both carry
 * today's date. Recipients come from the last line of a name file, split on semicolons, and the
 * message is saved before it is sent.
 */
using Microsoft.Exchange.WebServices.Data;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

namespace SendEmailPro
{
    class Program
    {
        /// <summary>
        /// Read appends every line of its file here but returns only element 0, so a later call
        /// would still return the first file's first line.
        /// </summary>
        public static List<string> result = new List<string>();
        /// <summary>
        /// Set by Readname to the last line of the name file; stays null until at least one line
        /// has been read.
        /// </summary>
        public static string sendname = null;
        static void Main(string[] args)
        {
            Delay(15000);
            string password = Read("D:\\TestStand_IPU02\\dist\\teststand_sendemail\\password.txt");
            //实例化交换服务
            ExchangeService service = new ExchangeService(ExchangeVersion.Exchange2007_SP1);
            //用户验证
            service.Credentials = new NetworkCredential(@"v01\user01", password);
            //跟踪
            service.TraceEnabled = true;
            service.TraceFlags = TraceFlags.All;
            //自动发现服务的URL.
            service.AutodiscoverUrl("report.sender@mail.example");

            // 创建内容
            EmailMessage email = new EmailMessage(service);
            //邮件主题                                      
            email.Subject = "[" + DateTime.Now.ToString("yyyy-M-d") + "]自动冒烟测试报告(TestStand版)";
            //读取要发送的邮件正文
            string strbody = Readhtml("D:\\TestStand_IPU02\\report\\自动化测试报告[" + DateTime.Now.ToString("yyyy-M-d") + "].html");
            //邮件正文                
            email.Body = new MessageBody(strbody);
            //获取要发送的名单
            Readname("D:\\TestStand_IPU02\\emailname.txt");
            // For example "a@x;b@x" yields two entries, each added as a separate To recipient.
            string[] name = sendname.Split(';');
            //添加收件人
            for (int j = 0; j < name.Length; j++)
            {
                email.ToRecipients.Add(name[j]);
            }
            //send
            email.Save();
            email.Send();
        }

        /// <summary>
        /// 读取html
        /// </summary>
        public static string Readhtml(string path)
        {
            StreamReader sr = new StreamReader(path, Encoding.Default);
            String line;
            string strbody = null;
            // 从文件逐行读取，直到文件的末尾 
            while ((line = sr.ReadLine()) != null)
            {
                // Lines are joined without a separator, so line breaks are dropped; an empty file
                // leaves the result null.
                strbody = strbody + line;
            }
            return strbody;
        }

        /// <summary>
        /// 读取邮箱密码TXT档
        /// </summary>
        public static string Read(string path)
        {
            StreamReader sr = new StreamReader(path, Encoding.Default);
            String line;

            // 从文件逐行读取，直到文件的末尾 
            while ((line = sr.ReadLine()) != null)
            {
                result.Add(line);
            }
            return result[0];
        }

        /// <summary>
        /// 读取发送人名单
        /// </summary>
        public static void Readname(string path)
        {
            StreamReader sr = new StreamReader(path, Encoding.Default);
            String line;

            // 从文件逐行读取，直到文件的末尾 
            while ((line = sr.ReadLine()) != null)
            {
                // Each line overwrites the previous one, so only the final line is kept.
                sendname = line;
            }
        }

        /// <summary>
        /// 延迟方法
        /// </summary>
        /// <param name="milliSecond">毫秒</param>
        public static void Delay(int milliSecond)
        {
            int start = Environment.TickCount;
            // Spins on the tick count; the subtraction runs unchecked, so the elapsed time stays
            // correct even if TickCount wraps.
            while (Math.Abs(Environment.TickCount - start) < milliSecond)
            {
            }
        }
    }
}
