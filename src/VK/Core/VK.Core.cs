/*
 * Builds JavaScript source as strings and runs it in the page through Application.ExternalEval,
 * bridging Unity code to the VK page API. Each script is a template whose placeholder words
 * (GameObjName, MethodName, Params, Callback and so on) are swapped for quoted values with
 * String.Replace. Init must run first: it stores the page's Unity handle in the global unity,
 * which every later script uses to send results back through SendMessage. Each result goes to the
 * object named by GameObjName, calling the given method name. Api, ApiComplexData and GetParams
 * append ObjToXml so that responses can be turned into XML text before they are sent.
 */
using System;
using UnityEngine;


namespace VK.Core
{
    public static class JSCore
    {
        /// <summary>
        /// Name of the Unity object that receives every SendMessage from the page; it is baked into
        /// each script when the script is built, so a change affects only scripts built afterwards.
        /// </summary>
        public static string GameObjName = "Communicator";

        public static void Init(string callback)
        {
            // The completion handler calls back only when callback is non-empty; the Replace of
            // Callback turns the test into a length check on the quoted name, e.g.
            // 'InitSuccess'.length.
            Application.ExternalEval(
                @"unity = GetUnity();                                      
                VK.init(function()                                        
                {                                                          
                   if (Callback.length != 0)                               
                   {                                                       
                       unity.SendMessage(GameObjName, Callback, '');       
                   }                                                      
                });".Replace("GameObjName", "'" + GameObjName + "'").
                     Replace("Callback", "'" + callback + "'"));
        }


        public static void CallMethod(string methodName, string Params)
        {
            // Params is a comma-separated list split in the page: "800,600" gives two arguments,
            // and any single value is passed whole as one argument. An empty string also counts as
            // a single value, because split turns it into one empty element. The placeholders are
            // replaced only in the call line, so the function body keeps its own parameter names.
            Application.ExternalEval(
                @"function VKCallMethod(MethodName, Params) {
                      ParArray = Params.split(',');
                      switch (ParArray.length)
                      {
                          case 0:
                              VK.callMethod(MethodName);
                              break;
                          case 1:
                              VK.callMethod(MethodName, Params);
                              break;
                          case 2:
                              VK.callMethod(MethodName, ParArray[0], ParArray[1]);
                              break;
                          }
                        }
                      " + "VKCallMethod(MethodName, Params)".Replace("MethodName", "'" + methodName + "'").
                                                             Replace("Params", "'" + EscapeJS(Params) + "'")
                );
        }

        public static void AddCallback(string eventName, string callback)
        {
            // The registered handler joins all the arguments the event passes with commas into one
            // string and sends it to the callback method, e.g. arguments 5 and 'x' arrive as
            // "5,x".
            Application.ExternalEval(
                @"VK.addCallback(EventName, function()
                  {
                      var prs = '';
                      for (var i = 0; i < arguments.length - 1; i++) 
                      {
                          prs += arguments[i] + ',';
                      }
                      prs += arguments[arguments.length - 1];
                      unity.SendMessage(GameObjName, CallbackName, prs);
                  });
                ".Replace("GameObjName", "'" + GameObjName + "'").
                  Replace("EventName", "'" + eventName + "'").
                  Replace("CallbackName", "'" + callback + "'")
                );
        }

        public static void RemoveCallback(string eventName, string callback)
        {
            // Builds the same kind of handler as AddCallback, but one that sends an empty string,
            // and hands it with the event name to VK.removeCallback.
            Application.ExternalEval(
                @"VK.removeCallback(EventName, function()
                  {
                      unity.SendMessage(GameObjName, CallbackName, '');
                  });
                ".Replace("GameObjName", "'" + GameObjName + "'").
                  Replace("EventName", "'" + eventName + "'").
                  Replace("CallbackName", "'" + callback + "'")
                );
        }

        public static void Api(string methodName, string Params, string callback)
        {
            // Params is a string of key:value pairs separated by semicolons, turned into an object
            // before VK.api is called. For example, "key:5;value:a:b" becomes {key:'5',
            // value:'a:b'}, because parts after the second colon are joined back with ':'. The
            // response, or the error when there is none, is rendered with toXml under a response
            // or error tag, with nested objects kept only for the response, and then sent to the
            // callback method.
            Application.ExternalEval(
                @"function VKAPI(MethodName, Params, Callback)
                  {
                      var Pars = new Object();
                      var KVPairs = new Array();
                      KVPairs = Params.split(';');

                      for (var i = 0; i < KVPairs.length; i++)
                      {
                          var KVArr = new Array();
                          KVArr = KVPairs[i].split(':');
                          Pars[KVArr[0]] = KVArr[1];
                          for (var q = 2; q < KVArr.length; q++)
                              Pars[KVArr[0]] += ':' + KVArr[q];
                      }
                      VK.api(MethodName, Pars, function(data)
                      {
                          if (data.response)
                              var resp = data.response.toXml('response', true);
                          else
                              var resp = data.error.toXml('error', false);

                          unity.SendMessage(GameObjName, Callback, resp);
                      });
                  }
                  ".Replace("GameObjName", "'" + GameObjName + "'") +
                  "VKAPI(MethodName, Params, Callback);".Replace("MethodName", "'" + methodName + "'").
                                                           Replace("Params", "'" + EscapeJS(Params) + "'").
                                                           Replace("Callback", "'" + callback + "'") +
                  ObjToXml()
                );
        }

        public static void ApiComplexData(string methodName, string Params, string callback)
        {
            // Unlike Api, the escaped Params string is handed to VK.api as it is, without
            // key:value splitting; response handling and XML conversion are the same.
            Application.ExternalEval(
                @"function VKAPI(MethodName, Params, Callback)
                  {
                      VK.api(MethodName, Params, function(data)
                      {
                          if (data.response)
                              var resp = data.response.toXml('response', true);
                          else
                              var resp = data.error.toXml('error', false);

                          unity.SendMessage(GameObjName, Callback, resp);
                      });
                  }".Replace("GameObjName", "'" + GameObjName + "'") +
                   "VKAPI(MethodName, Params, Callback);".Replace("MethodName", "'" + methodName + "'").
                                                           Replace("Params", "'" + EscapeJS(Params) + "'").
                                                           Replace("Callback", "'" + callback + "'") +
                  ObjToXml()
                );
        }

        /// <summary>
        /// Use it when you trying to get SWF params
        /// </summary>
        /// <param name="callbackPassParam">this function will be invoked with Params</param>
        /// <param name="callbackDone">this function always invokes last</param>
        public static void GetParams(string callbackPassParam, string callbackDone)
        {
            // Reads the page URL's query string and sends each pair as "name=value" to
            // callbackPassParam, then an empty string to callbackDone; "?api_id=1&sid=ab" produces
            // "api_id=1" and "sid=ab". With an empty query string only callbackDone is called. The
            // toXml key is skipped because once ObjToXml has run, every object inherits an
            // enumerable toXml, which the for-in loop over param would otherwise visit.
            Application.ExternalEval(
                @"var tmp = new Array();                                           
                  var tmp2 = new Array();                                          
                  var param = new Array();                                         
                  var get = location.search;                                      
                  if (get != '')                                                 
                  {                                                             
                       tmp = (get.substr(1)).split('&');                           
                       for (var i = 0; i < tmp.length; i++)                        
                       {                                                          
                            tmp2 = tmp[i].split('=');                            
                            param[tmp2[0]] = tmp2[1];                             
                       }                                                          
                   }     

                   for (i2 in param)                                             
                   {                                                             
                      if (i2 == 'toXml') continue;
                      unity.SendMessage(GameObjName, CallbackPassParam, i2 + '=' + param[i2]);                           
                   }                
                   unity.SendMessage(GameObjName, CallbackDone, '');                          
                ".Replace("GameObjName", "'" + GameObjName + "'").
                  Replace("CallbackPassParam", "'" + callbackPassParam + "'").
                  Replace("CallbackDone", "'" + callbackDone + "'") + ObjToXml()
                );
        }

        /// <summary>
        /// Returns script that adds toXml to all objects and strings. On an object, own properties
        /// not starting with '_' become attributes, while child objects become nested elements only
        /// when nesting is true. Functions, undefined and null values are dropped, and strings are
        /// entity-escaped first. E.g. {uid:5, name:'a&amp;b'}.toXml('response', true) gives
        /// &lt;response uid="5" name="a&amp;amp;b"/&gt;. Without a tag name, _tagName or 'object'
        /// is used.
        /// </summary>
        public static string ObjToXml()
        {
            return @"Object.prototype.toXml = function(t, nesting) 
                        {
                            var sa = new Array(''), se = new Array('');
                            if (!t)
                                t = this._tagName || 'object';
                            for (var i in this)
                            {
                                if (this.hasOwnProperty(i) && i.charAt(0) != '_') {
                                    var v = this[i];
                                    switch (typeof v)
                                    {
                                        case 'undefined':
                                        case 'function':
                                        case 'unknown': break;
                                        case 'object': if (v != null && nesting) { se.push(v.toXml(i, true)); } break;
                                        case 'string': v = v.toXml();
                                        default: sa.push(' ' + i + '=""' + v + '""');
                                    }
                                }
                            }
                            var s = se.join('\r\n');
                            return '<' + t + sa.join('') + ((s != '') ? '>' + s + '\r\n' + '</' + t + '>' : '/>');
                        };

                        String.prototype.toXml = function()
                        {
                          return this.replace(/&/g, '&amp;').
                                    replace(/</g, '&lt;').replace(/>/g, '&gt;').
                                    replace(/\'/g, '&apos;').replace(/\""/g, '&quot;');
                        };";
        }

        // Makes a value safe to place inside a single-quoted JavaScript string
        public static string EscapeJS(string value)
        {
            // Null comes back unchanged. Backslashes are doubled first so that the backslashes
            // added for quotes and line breaks are not doubled again: a'b\c becomes a\'b\\c.
            if (value == null)
                return value;
            return value.Replace("\\", "\\\\").Replace("'", "\\'").Replace("\r", "\\r").Replace("\n", "\\n");
        }
    }
}
