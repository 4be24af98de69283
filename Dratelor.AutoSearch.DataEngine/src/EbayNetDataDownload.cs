/*
 * Looks up a part number by downloading an eBay search results page and scraping up to five
 * listings into SearchNumberResult items. Search checks the number, fills it into a configurable
 * URL template and passes the URL to DownHtml. DownHtml returns a page from a per-URL file cache
 * if one exists; otherwise it makes a GET request and caches any successful response. ParseData
 * reads the result-count heading, then walks the result list using regexes for title, image and
 * price. A single shared instance holds the timeout, which each Search call overwrites before
 * downloading.
 */
using System;
using System.Collections.Generic;
using RestSharp;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using HtmlAgilityPack;
using Dratelor.AutoSearch.Winform.Core.HttpApis.Models;
using Dratelor.AutoSearch.Winform.Core.Common;
using Dratelor.AutoSearch.Winform.Core.Extensions;

namespace Dratelor.AutoSearch.DataEngine
{
    public class EbayNetDataDownload
    {
        /// <summary>
        /// The formatted number is inserted at {0} by string.Format; this default is used when the
        /// app setting is absent.
        /// </summary>
        private readonly string url = System.Configuration.ConfigurationManager.AppSettings["EbaySearchUrl"] ?? "https://www.ebay.com/sch/i.html?_nkw={0}&_sacat=6000";
        private readonly EbayHeader header = new EbayHeader();
        /// <summary>
        /// In seconds; DownHtml multiplies it by 1000 because the request timeout is in
        /// milliseconds.
        /// </summary>
        private int timeout = 5;
        /// <summary>
        /// The most listings ParseData returns.
        /// </summary>
        private int getcount = 5;
        public static EbayNetDataDownload instance { get; private set; } = new EbayNetDataDownload();
        public List<SearchNumberResult> Search(string number, int timeout = 5)
        {
            List<SearchNumberResult> result = null;
            try
            {
                number = CommonMethods.FormatNumber(number);
                var reg = new Regex(@"^([\d]+)$");
                // Numbers that are too short return null with no request: all-digit numbers need
                // six characters, others five, so "12345" is rejected but "AB123" passes.
                if (string.IsNullOrEmpty(number) || (reg.Match(number).Success && number.Length < 6) || (!reg.Match(number).Success && number.Length < 5)) return result;

                // Stored in the shared field because DownHtml reads it from there, not from a
                // parameter.
                this.timeout = timeout;
                string _url = string.Format(url, number);
                string html = DownHtml(_url);

                result = ParseData(html);

            }
            catch (Exception e)
            {
                // Any network or parse failure is only logged, and Search returns null.
                Console.WriteLine(e.Message);
            }
            return result;
        }

        private string DownHtml(string url)
        {
            string html = GetCache(url);
            // There is no age check, so a cached page is reused for as long as its file exists.
            if (!string.IsNullOrWhiteSpace(html)) return html;

            var client = new RestClient(url);
            var request = new RestRequest(Method.GET);
            request.Timeout = 1000 * timeout;

            header.SetHeader(request);

            IRestResponse response = client.Execute(request);

            // Only 200 responses are cached. Otherwise the empty cache value is returned,
            // ParseData finds no count heading and the search yields null.
            if (response != null && response.StatusCode == HttpStatusCode.OK)
            {
                html = response.Content;
                SaveCache(url, html);
            }
            return html;
        }

        private List<SearchNumberResult> ParseData(string html)
        {
            List<SearchNumberResult> result = null;

            HtmlDocument htmlDocument = new HtmlDocument();
            htmlDocument.LoadHtml(html);

            var countNode = htmlDocument.DocumentNode.SelectSingleNode("//h1[@class='srp-controls__count-heading']");
            var regexNumber = new Regex(@"\d+");

            var regexImgAlt = new Regex("<img class=\"s-item__image-img\" alt=\"([^\"]+)\" src=\"([^\"]+)\"( data-src=\"([^\"]+)\")?");

            var regexPrice = new Regex("\\<span class=\"s-item__price\"\\>(.+?)\\</span\\>");


            // Returns null, not an empty list, when the heading is missing or its first number
            // parses to 0 or fails to parse.
            if (countNode == null) return result;
            string countString = regexNumber.Match(countNode.InnerHtml).Value;
            int countValue = 0;
            int.TryParse(countString, out countValue);
            if (countValue == 0) return result;

            result = new List<SearchNumberResult>();


            HtmlNode listNode = htmlDocument.DocumentNode.SelectSingleNode("//ul[@class='srp-results srp-list clearfix']");

            foreach (HtmlNode node in listNode.ChildNodes)
            {
                // Only li children become items; text nodes and other elements between them are
                // skipped.
                if (node.Name.ToLower() != "li") continue;
                SearchNumberResult item = new SearchNumberResult();
                item.From = 0;
                string nodeInnerHtml = node.InnerHtml;


                Match matchImg = regexImgAlt.Match(nodeInnerHtml);
                Match matchPrice = regexPrice.Match(nodeInnerHtml);

                // Items with no image match are still added, with an empty name and picture; the
                // same applies to a missing price.
                if (matchImg.Success)
                {
                    string pic = matchImg.Groups[2].Value;
                    // A lazy-load data-src, when present, takes precedence over src.
                    if (!string.IsNullOrEmpty(matchImg.Groups[4].Value)) pic = matchImg.Groups[4].Value;
                    // For example ".../thumbs/images/s-l225.webp" becomes ".../images/s-l500.jpg".
                    string bigPic = pic.Replace("/thumbs/", "/");
                    bigPic = bigPic.Replace(".webp", ".jpg");
                    bigPic = bigPic.Replace("s-l225.", "s-l500.");
                    item.PartName = matchImg.Groups[1].Value;
                    item.Pic = pic;
                    item.BigPic = bigPic;
                    item.Param = "来自搜索数据，仅供参考";

                }
                if (matchPrice.Success)
                {
                    item.Price = matchPrice.Groups[1].Value;
                }

                result.Add(item);
                // Counts every li, including those with no match, toward the limit.
                if (result.Count >= getcount) break;
            }

            return result;
        }

        private void SaveCache(string url, string html)
        {
            string filepath = GetFilePath(url);
            string folder = Path.GetDirectoryName(filepath);
            if (!Directory.Exists(folder))
                Directory.CreateDirectory(folder);

            File.WriteAllText(filepath, html);
        }

        private string GetCache(string url)
        {
            string html = string.Empty;
            if (url.IsNullOrEmpty()) return html;
            string filepath = GetFilePath(url);
            if (File.Exists(filepath))
                html = File.ReadAllText(filepath);
            return html;
        }

        private string GetCookie()
        {
            return string.Empty;
        }

        private string GetFilePath(string url)
        {
            // For example, a hash starting "ab" maps to BaseDirectory/html/ab/<hash>.html, which
            // spreads cache files over subfolders named by the first two hash characters.
            string md5 = CommonMethods.ToMd5(url);
            string md5Pre = md5.Substring(0, 2);
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "html", md5Pre, $"{md5}.html");
        }
    }
}
