// Stand-in for the FSS electronic sick-leave (ELN) SOAP service FileOperationsLnService
// (http://www.fss.ru/integration/ws/eln/mo/v01) that WcfFss calls through FssMessageInspector.
// Listens on http://127.0.0.1:8091/ (nginx serves it as https://localhost:8443/eln). Each request is decrypted
// with the FSS test key (numCertLPU in App.config), every ds:Signature in it is checked against the certificate
// it references; prParseFilelnlpu, getLNData, getNewLNNumRange, disableLn and getLNListBySnils work on numbers
// and LNs kept in memory while it runs. Answers are signed with the FSS key (WS-Security) and encrypted to the
// organisation certificate that the request's Header carries (X509Certificate).
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Xml;
using GostCryptography.Base;
using GostCryptography.Xml;
using MinoLor.Fss.Core.Crypto;
using MinoLor.Fss.Dto.InternalModels;
using MinoLor.Fss.Dto.Models;

namespace FssService
{
    internal class StoredLn
    {
        public string Ogrn;
        public string Snils;
        public string LnDate;
        public string Hash;
        public string State;
        public int Periods;
        public XmlElement Row;
    }

    internal static class Program
    {
        private const string Mo = "http://www.fss.ru/integration/types/eln/mo/v01";
        private const string Ds = "http://www.w3.org/2000/09/xmldsig#";
        private const string Xsi = "http://www.w3.org/2001/XMLSchema-instance";

        private static readonly string FssCertNum = ConfigurationManager.AppSettings["numCertLPU"];
        private static readonly Dictionary<string, string> Issued = new Dictionary<string, string>();
        private static readonly Dictionary<string, StoredLn> Lns = new Dictionary<string, StoredLn>();
        private static readonly Random Rnd = new Random();

        private static void Main(string[] args)
        {
            var url = args.Length > 0 ? args[0] : "http://127.0.0.1:8091/";
            var listener = new HttpListener();
            listener.Prefixes.Add(url);
            listener.Start();
            Console.WriteLine("Заглушка сервиса ЭЛН ФСС: " + url);

            while (true)
            {
                var context = listener.GetContext();
                var answer = "Заглушка сервиса ЭЛН ФСС (FileOperationsLnService): запросы SOAP методом POST";
                context.Response.ContentType = "text/plain; charset=utf-8";
                if (context.Request.HttpMethod == "POST")
                {
                    context.Response.ContentType = "text/xml; charset=utf-8";
                    try
                    {
                        answer = Handle(new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd());
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine("Ошибка: " + e.Message);
                        context.Response.StatusCode = 500;
                        answer = "<soapenv:Envelope xmlns:soapenv=\"" + SecurityTools.xmlns_soapenv + "\"><soapenv:Body><soapenv:Fault>" +
                            "<faultcode>soapenv:Server</faultcode><faultstring>" + SecurityElement.Escape(e.Message) +
                            "</faultstring></soapenv:Fault></soapenv:Body></soapenv:Envelope>";
                    }
                }
                var bytes = Encoding.UTF8.GetBytes(answer);
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        private static string Handle(string body)
        {
            var doc = SecurityTools.Decrypt(new XmlToDecrypt { XmlString = body, DecryptCertNum = FssCertNum });

            var orgCert = doc.GetElementsByTagName("X509Certificate", Ds).Cast<XmlElement>()
                .FirstOrDefault(e => e.ParentNode.LocalName == "Header")?.InnerText;
            if (string.IsNullOrEmpty(orgCert))
            {
                throw new Exception("В заголовке запроса нет сертификата организации (X509Certificate)");
            }

            var bodies = doc.GetElementsByTagName("Body", SecurityTools.xmlns_soapenv);
            var request = bodies[bodies.Count - 1].ChildNodes.OfType<XmlElement>().FirstOrDefault();
            if (request == null || !request.LocalName.EndsWith("Request"))
            {
                throw new Exception("Неизвестный запрос");
            }

            var ogrn = Value(request, "ogrn");
            string content;
            var error = CheckSignatures(doc);
            if (error != null)
            {
                content = Error(null, "SIGN", error);
            }
            else
            {
                switch (request.LocalName)
                {
                    case "prParseFilelnlpuRequest":
                        content = ParseFilelnlpu(request, ogrn);
                        break;
                    case "getLNDataRequest":
                        content = GetLnData(Value(request, "lnCode"), Value(request, "snils"));
                        break;
                    case "getNewLNNumRangeRequest":
                        content = GetNewLnNumRange(ogrn, Value(request, "cntLnNumbers"));
                        break;
                    case "disableLnRequest":
                        content = DisableLn(Value(request, "lnCode"), Value(request, "snils"), Value(request, "reasonCode"));
                        break;
                    case "getLNListBySnilsRequest":
                        content = GetLnListBySnils(Value(request, "snils"));
                        break;
                    default:
                        throw new Exception("Метод не поддерживается: " + request.LocalName);
                }
            }
            Console.WriteLine($"{request.LocalName} ОГРН {ogrn}: {content.Substring(0, Math.Min(content.Length, 200))}");

            var name = request.LocalName.Substring(0, request.LocalName.Length - 7) + "Response";
            var requestId = Guid.NewGuid().ToString();
            var answer = new XmlDocument { PreserveWhitespace = true };
            answer.LoadXml($"<soapenv:Envelope xmlns:soapenv=\"{SecurityTools.xmlns_soapenv}\" xmlns:wsse=\"{SecurityTools.WSSecurityWSSENamespaceUrl}\" " +
                $"xmlns:wsu=\"{SecurityTools.WSSecurityWSUNamespaceUrl}\">" +
                $"<soapenv:Header></soapenv:Header><soapenv:Body wsu:Id=\"FSS_{requestId}\"><{name} xmlns=\"{Mo}\">" +
                $"<requestId>{requestId}</requestId>{content}</{name}></soapenv:Body></soapenv:Envelope>");

            SecurityTools.SignXml(ref answer, new SignAttributes
            {
                CertNum = FssCertNum,
                Actor = "http://eln.fss.ru/actor/fss",
                Reference = "FSS_" + requestId
            });

            return SecurityTools.EncryptXml(new XmlToEncrypt
            {
                XmlString = answer.OuterXml,
                EncryptCertX509 = orgCert,
                DecryptCertNum = FssCertNum
            }).OuterXml;
        }

        /// <summary>
        /// Проверка каждой ЭП запроса по сертификату, на который она ссылается
        /// </summary>
        private static string CheckSignatures(XmlDocument doc)
        {
            var signatures = doc.GetElementsByTagName("Signature", Ds).Cast<XmlElement>().ToList();
            if (signatures.Count == 0)
            {
                return "Запрос не подписан";
            }

            foreach (var signature in signatures)
            {
                var actor = (signature.ParentNode as XmlElement)?.GetAttribute("actor", SecurityTools.xmlns_soapenv);
                try
                {
                    var signedXml = new GostSignedXml(doc) { GetIdElementHandler = SecurityTools.GetIdElement };
                    signedXml.LoadXml(signature);

                    var uri = (signature.GetElementsByTagName("Reference", SecurityTools.WSSecurityWSSENamespaceUrl)[0] as XmlElement)?.GetAttribute("URI");
                    var token = string.IsNullOrEmpty(uri) ? null : SecurityTools.GetIdElement(doc, uri.TrimStart('#'));
                    if (token == null)
                    {
                        throw new Exception("не найден сертификат подписи");
                    }

                    var cert = new X509Certificate2(Convert.FromBase64String(token.InnerText));
                    if (!signedXml.CheckSignature(cert.GetPublicKeyAlgorithm()))
                    {
                        throw new Exception("подпись не верна (" + cert.GetNameInfo(X509NameType.SimpleName, false) + ")");
                    }
                }
                catch (Exception e)
                {
                    return $"Ошибка проверки ЭП {actor}: {e.Message}";
                }
            }
            return null;
        }

        private static string ParseFilelnlpu(XmlElement request, string ogrn)
        {
            var rows = request.GetElementsByTagName("row", Mo).Cast<XmlElement>().ToList();
            if (rows.Count == 0)
            {
                return Error(null, "DATA", "В запросе нет ЭЛН (rowset/row)");
            }

            var info = new StringBuilder();
            var failed = false;
            foreach (var row in rows)
            {
                var lnCode = Value(row, "lnCode");
                var error = SaveRow(row, ogrn, lnCode);
                failed |= error != null;
                info.Append($"<infoRow><lnCode>{Esc(lnCode)}</lnCode>" + (error != null
                    ? $"<errors><error><errCode>DATA</errCode><errMess>{Esc(error)}</errMess></error></errors>"
                    : $"<lnHash>{Lns[lnCode].Hash}</lnHash><lnState>{Lns[lnCode].State}</lnState>") + "</infoRow>");
            }

            return $"<status>{(failed ? 0 : 1)}</status><mess>{(failed ? "Ошибка обработки ЭЛН" : "ЭЛН принят")}</mess>" +
                $"<info><infoRowset>{info}</infoRowset></info>";
        }

        private static string SaveRow(XmlElement row, string ogrn, string lnCode)
        {
            var snils = Value(row, "snils");
            var periods = row.GetElementsByTagName("treatFullPeriod", Mo).Count;
            var hasResult = Value(row, "lnResult") != null;
            if (string.IsNullOrEmpty(lnCode) || string.IsNullOrEmpty(snils))
            {
                return "Не указан номер ЭЛН или СНИЛС";
            }

            if (!Lns.TryGetValue(lnCode, out var ln))
            {
                if (!Issued.TryGetValue(lnCode, out var owner) || owner != ogrn)
                {
                    return $"Номер ЭЛН {lnCode} не выдавался МО с ОГРН {ogrn}";
                }
                if (periods == 0)
                {
                    return "В ЭЛН нет периода нетрудоспособности";
                }
                ln = new StoredLn { Ogrn = ogrn, State = hasResult ? "030" : "010" };
            }
            else if (ln.Ogrn != ogrn)
            {
                return $"ЭЛН {lnCode} выдан другой МО";
            }
            else if (ln.State == "090")
            {
                return $"ЭЛН {lnCode} аннулирован";
            }
            else if (Value(row, "lnHash") != ln.Hash)
            {
                return $"ЭЛН {lnCode} был изменен: хеш (lnHash) не совпадает с текущим";
            }
            else
            {
                ln.State = hasResult ? "030" : periods > ln.Periods ? "020" : ln.State;
            }

            ln.Snils = snils;
            ln.LnDate = Value(row, "lnDate");
            ln.Periods = periods;
            ln.Row = row;
            ln.Hash = Guid.NewGuid().ToString("N");
            Lns[lnCode] = ln;
            return null;
        }

        private static string GetLnData(string lnCode, string snils)
        {
            var error = Find(lnCode, snils, out var ln);
            if (error != null)
            {
                return error;
            }

            var row = new StringBuilder();
            foreach (var child in ln.Row.ChildNodes.OfType<XmlElement>())
            {
                if (child.LocalName != "lnHash" && child.LocalName != "lnState" && child.GetAttribute("nil", Xsi) != "true")
                {
                    row.Append(child.OuterXml);
                }
            }
            return $"<status>1</status><mess>ЭЛН найден</mess><data><outRowset><responseRow>{row}" +
                $"<lnState>{ln.State}</lnState><lnHash>{ln.Hash}</lnHash></responseRow></outRowset></data>";
        }

        private static string GetNewLnNumRange(string ogrn, string count)
        {
            if (string.IsNullOrEmpty(ogrn) || !int.TryParse(count, out var cnt) || cnt < 1 || cnt > 1000)
            {
                return Error(null, "DATA", "Не указан ОГРН или неверное количество номеров (1..1000)");
            }

            var numbers = new StringBuilder();
            for (var i = 0; i < cnt; i++)
            {
                string number;
                do
                {
                    number = Rnd.Next(100000, 1000000).ToString() + Rnd.Next(0, 1000000).ToString("D6");
                }
                while (Issued.ContainsKey(number));
                Issued[number] = ogrn;
                numbers.Append($"<lnCode>{number}</lnCode>");
            }
            return $"<status>1</status><mess>Выдано номеров ЭЛН: {cnt}</mess><data>{numbers}</data>";
        }

        private static string DisableLn(string lnCode, string snils, string reasonCode)
        {
            var error = Find(lnCode, snils, out var ln);
            if (error == null && ln.State == "090")
            {
                error = Error(lnCode, "STATE", $"ЭЛН {lnCode} уже аннулирован");
            }
            else if (error == null && string.IsNullOrEmpty(reasonCode))
            {
                error = Error(lnCode, "DATA", "Не указана причина аннулирования");
            }
            if (error != null)
            {
                return error;
            }

            ln.State = "090";
            ln.Hash = Guid.NewGuid().ToString("N");
            return $"<status>1</status><mess>ЭЛН {lnCode} аннулирован</mess>";
        }

        private static string GetLnListBySnils(string snils)
        {
            if (string.IsNullOrEmpty(snils))
            {
                return Error(null, "DATA", "Не указан СНИЛС");
            }

            var rows = new StringBuilder();
            foreach (var item in Lns.Where(l => l.Value.Snils == snils))
            {
                rows.Append($"<rowLNbySnils><lnCode>{item.Key}</lnCode><lnDate>{Esc(item.Value.LnDate)}</lnDate>" +
                    $"<lnState>{item.Value.State}</lnState><lpuOgrn>{Esc(item.Value.Ogrn)}</lpuOgrn></rowLNbySnils>");
            }
            return $"<status>1</status><mess>Найдено ЭЛН: {Lns.Values.Count(l => l.Snils == snils)}</mess>" +
                $"<data><outRowsetLNListbySnils>{rows}</outRowsetLNListbySnils></data>";
        }

        private static string Find(string lnCode, string snils, out StoredLn ln)
        {
            if (string.IsNullOrEmpty(lnCode) || !Lns.TryGetValue(lnCode, out ln))
            {
                ln = null;
                return Error(lnCode, "NOT_FOUND", $"ЭЛН с номером {lnCode} не найден");
            }
            return ln.Snils == snils ? null : Error(lnCode, "SNILS", $"СНИЛС {snils} не соответствует ЭЛН {lnCode}");
        }

        private static string Error(string lnCode, string code, string message)
        {
            return $"<status>0</status><mess>{Esc(message)}</mess><info><infoRowset><infoRow><lnCode>{Esc(lnCode)}</lnCode>" +
                $"<errors><error><errCode>{code}</errCode><errMess>{Esc(message)}</errMess></error></errors></infoRow></infoRowset></info>";
        }

        private static string Value(XmlElement parent, string name)
        {
            return parent.ChildNodes.OfType<XmlElement>().FirstOrDefault(e => e.LocalName == name)?.InnerText;
        }

        private static string Esc(string value)
        {
            return SecurityElement.Escape(value ?? string.Empty);
        }
    }
}
