/*
 * Sends GET requests to a remote HTTP service and turns the JSON replies into typed objects for
 * caller callbacks. The requests cover prizes, invitations, missions, per-user key/value data,
 * registration, social binding and withdrawals. Each public request method starts from
 * GetCommonQueryBody, adds its own fields, and passes the dictionary to GetRequestHelper_Get,
 * which appends a sign computed by GetSign over every key already present. So all fields must be
 * added before that call. RestClient sends the request asynchronously, and a reply counts as
 * success only with status 200 and no error text. Some methods report failure by calling back with
 * null, while others only log it and never call back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using SydaTia.Game;
using LitJson;
using UnityEngine;
using Proyecto26;
using Log = Ixberex.Log;

namespace Ixberex
{
	/// <summary>
	/// Has no fields; every call builds its own dictionary and request, so calls share no state
	/// inside this class.
	/// </summary>
	public class CreditHttpHandler
	{
		#region

		
		/// <summary>
		/// Asks for one prize's status. The callback gets the parsed reply on success and null on a
		/// non-200 status, an error or a rejected request; if the body parses to null, the callback
		/// is not called at all.
		/// </summary>
		public void GetActivityStatus(string prize_id, Action<CreditHttpPortData.Get_Prize_Status.DataReceive> callback)
		{
			var send = new CreditHttpPortData.Get_Prize_Status.DataSend();

			var query = GetCommonQueryBody();
			query.Add(send.prize_id,prize_id);
			
			RestClient.Request(GetRequestHelper_Get("/activity/api/v1/get_prize_status", query)).Then(response =>
			{
				// Only an exact 200 with empty Error counts as success, so a 201 or 204 takes the
				// failure branch.
				if (response.StatusCode == 200L && string.IsNullOrEmpty(response.Error))
				{
					// If JsonMapper throws on a malformed body, the exception skips the callback
					// and lands in Catch, which only logs it.
					var data = JsonMapper.ToObject<CreditHttpPortData.Get_Prize_Status.DataReceive>(response.Text);
					if (null != data)
					{
						if (null != callback)
						{
							callback(data);
							// callback is one variable captured by both the resolve and reject
							// lambdas, so clearing it after the call keeps any later path of this
							// request from invoking it a second time.
							callback = null;
						}
					}
				}
				else
				{
					if (null != callback)
					{
						callback(null);
						callback = null;
					}

					Debug.LogError(response.StatusCode + " >>> " + response.Error);
				}
			}, reject =>
			{
				if (null != callback)
				{
					callback(null);
					callback = null;
				}

				Debug.LogError(reject.Message);
			}).Catch(e =>
			{
				Debug.LogError(e);
			});
		}
		
		/// <summary>
		/// Same flow and callback contract as GetActivityStatus, but for several prizes; prize_ids
		/// is sent as one string value, so building the list format is the caller's job.
		/// </summary>
		public void GetActivitysStatus(string prize_ids, Action<CreditHttpPortData.Get_Prizes_Status.DataReceive> callback)
		{
			var send = new CreditHttpPortData.Get_Prizes_Status.DataSend();

			var query = GetCommonQueryBody();
			query.Add(send.prize_ids,prize_ids);
			
			RestClient.Request(GetRequestHelper_Get("/activity/api/v1/get_prizes_status", query)).Then(response =>
			{
				if (response.StatusCode == 200L && string.IsNullOrEmpty(response.Error))
				{
					var data = JsonMapper.ToObject<CreditHttpPortData.Get_Prizes_Status.DataReceive>(response.Text);
					if (null != data)
					{
						if (null != callback)
						{
							callback(data);
							callback = null;
						}
					}
				}
				else
				{
					if (null != callback)
					{
						callback(null);
						callback = null;
					}

					Debug.LogError(response.StatusCode + " >>> " + response.Error);
				}
			}, reject =>
			{
				if (null != callback)
				{
					callback(null);
					callback = null;
				}

				Debug.LogError(reject.Message);
			}).Catch(e =>
			{
				Debug.LogError(e);
			});
		}

		/// <summary>
		/// Reports that the user collected a prize, with the same null-on-failure callback contract
		/// as GetActivityStatus.
		/// </summary>
		public void ReportCollectPrize(string user_id, string prize_id, Action<CreditHttpPortData.Report_Collect_Prize.DataReceive> callback) {
			var send = new CreditHttpPortData.Report_Collect_Prize.DataSend();

			var query = GetCommonQueryBody();
			query.Add(send.user_id,user_id);
			query.Add(send.prize_id,prize_id);
			
			RestClient.Request(GetRequestHelper_Get("/activity/api/v1/report_collect_prize", query)).Then(response =>
			{
				if (response.StatusCode == 200L && string.IsNullOrEmpty(response.Error))
				{
					var data = JsonMapper.ToObject<CreditHttpPortData.Report_Collect_Prize.DataReceive>(response.Text);
					if (null != data)
					{
						if (null != callback)
						{
							callback(data);
							callback = null;
						}
					}
				}
				else
				{
					if (null != callback)
					{
						callback(null);
						callback = null;
					}

					Debug.LogError(response.StatusCode + " >>> " + response.Error);
				}
			}, reject =>
			{
				if (null != callback)
				{
					callback(null);
					callback = null;
				}

				Debug.LogError(reject.Message);
			}).Catch(e =>
			{
				Debug.LogError(e);
			});
		}
		
		/// <summary>
		/// Reports that the user claimed a prize; it follows the same success and null-on-failure
		/// callback rules as ReportCollectPrize.
		/// </summary>
		public void ReportClaimPrize(string user_id, string prize_id, Action<CreditHttpPortData.Report_Claim_Prize.DataReceive> callback) {
			var send = new CreditHttpPortData.Report_Claim_Prize.DataSend();

			var query = GetCommonQueryBody();
			query.Add(send.user_id,user_id);
			query.Add(send.prize_id,prize_id);
			
			RestClient.Request(GetRequestHelper_Get("/activity/api/v1/report_claim_prize", query)).Then(response =>
			{
				if (response.StatusCode == 200L && string.IsNullOrEmpty(response.Error))
				{
					var data = JsonMapper.ToObject<CreditHttpPortData.Report_Claim_Prize.DataReceive>(response.Text);
					if (null != data)
					{
						if (null != callback)
						{
							callback(data);
							callback = null;
						}
					}
				}
				else
				{
					if (null != callback)
					{
						callback(null);
						callback = null;
					}

					Debug.LogError(response.StatusCode + " >>> " + response.Error);
				}
			}, reject =>
			{
				if (null != callback)
				{
					callback(null);
					callback = null;
				}

				Debug.LogError(reject.Message);
			}).Catch(e =>
			{
				Debug.LogError(e);
			});
		}
		#endregion
		
		
		
				
		//signature
		string GetPlatform()
		{
			// Android maps to "a", and iPhone and macOS players map to "i". Every other platform,
			// including the editor, falls back to "a".
			if (Application.platform == RuntimePlatform.Android) return "a";
			if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer) return "i";
			return "a";
		}

		string GetPackageName()
		{
			return Application.identifier;
		}

		string GetVersionCode()
		{
			// Only Android has the package's versionCode; elsewhere the engine's version stands for it.
			if (Application.platform != RuntimePlatform.Android) return Application.version;
			// Walks currentActivity, then getPackageManager(), then getPackageInfo(identifier, 0),
			// then versionCode through JNI, returning the integer as text, so 12 becomes "12".
			// This branch runs only on an Android device, where these Java classes exist.
			AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			return UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity").
				Call<AndroidJavaObject>("getPackageManager").
				Call<AndroidJavaObject>("getPackageInfo", Application.identifier, 0).
				Get<int>("versionCode").ToString();
		}

		string GetSign(Dictionary<string, string> args)
		{
			// For example, take sign key K and args {platform=a, device_id=d1}. Sorting by key
			// gives "Kdevice_id=d1&platform=a&", the trailing '&' is trimmed, and the result is
			// hashed by EncryptUtil.Md532 and lowercased. Keys sort by the default string comparer
			// and values go in raw, not URL-encoded, so the server must rebuild the same string
			// for the sign to match.
			var key = CreditHttpConfig.signKey;
			foreach (var item in args.OrderBy(p => p.Key))
			{
				key += string.Format("{0}={1}&", item.Key, item.Value);
			}
			// TrimEnd strips every trailing '&', so a last value that ends in '&' loses it here
			// too; with no args the string is just the key.
			key = key.TrimEnd('&');
			return EncryptUtil.Md532(key).ToLower();
		}
		#region params

		/// <summary>
		/// Returns a new dictionary on each call, holding the five fields every signed request
		/// carries. Callers add endpoint fields with Add, which throws ArgumentException if a key
		/// repeats one already present.
		/// </summary>
		Dictionary<string, string> GetCommonQueryBody()
		{
			var dic = new Dictionary<string, string>();
			// The device id is read from the CreditServerMgr singleton at the moment the body is
			// built.
			dic.Add(CreditHttpPortData.Common_Params.device_id, TSingleton<CreditServerMgr>.S.uuId);
			dic.Add(CreditHttpPortData.Common_Params.platform, GetPlatform());
			dic.Add(CreditHttpPortData.Common_Params.package_name, GetPackageName());
			dic.Add(CreditHttpPortData.Common_Params.version_code, GetVersionCode());
			// The timestamp is fixed when the body is built and is covered by the sign along with
			// the other fields.
			dic.Add(CreditHttpPortData.Common_Params.timestamp, CustomExtensions.GetTimeStampUni());
			return dic;
		}
		
		#endregion
		
		#region Http Requests

		/// <summary>
		/// Serializes args into a JSON body; unlike the GET helper, it adds no common fields and no
		/// sign.
		/// </summary>
		RequestHelper GetRequestHelper_Post(string path, Boo.Lang.Hash args)
		{
			return new RequestHelper()
			{
				Uri = CreditHttpConfig.baseUrl + path,
				Method = "POST",
				Timeout = 10,
				ContentType = "application/json",
				BodyString = JsonMapper.ToJson(args),
			};
		}

		RequestHelper GetRequestHelper_Get(string path, Dictionary<string, string> queries = null)
		{
			// The sign is written into the caller's dictionary, so it must be the last key added.
			// A field added afterwards would not be covered, and passing the same dictionary here
			// twice throws on the duplicate sign key.
			if (null != queries)
			{
				queries.Add(CreditHttpPortData.Common_Params.sign, GetSign(queries));
			}

			// With null queries, as in HealthCheck, the request carries no parameters and no sign.
			return new RequestHelper()
			{
				Uri = CreditHttpConfig.baseUrl + path,
				Method = "GET",
				Timeout = 10,
				Params = queries,
				ContentType = "application/json",
			};
		}

		#endregion

		#region Http Functions

		/// <summary>
		/// 接口规范检查http请求
		/// </summary>
		/// <param name="callback"></param>
		public void HealthCheck(Action<string> callback)
		{
			// Only the Uri is taken from this helper; the fetch goes through HttpWwwRequest.Get
			// with the bare URL, so the helper's method, timeout and content type are not passed
			// along. The callback gets the downloaded text, or null when Get hands back null.
			var request = GetRequestHelper_Get("/common/api/v1/health_check");
			string url = request.Uri;
			TSingleton<HttpWwwRequest>.S.Get(url, ret =>
			{
				if (null != ret)
				{
					if (null != callback)
					{
						callback(ret.downloadHandler.text);
						callback = null;
					}
				}
				else
				{
					if (null != callback)
					{
						callback(null);
						callback = null;
					}
				}
			});
		}

		#endregion
		
		#region Helper Functions

		/// <summary>
		/// Generic sender that passes the full ResponseHelper on an exact 200 with no error, and
		/// null on any other status or a rejection, so callers need only a null check. Unlike the
		/// endpoint methods, a bad status is not logged here.
		/// </summary>
		public void Request(RequestHelper requestHelper, Action<ResponseHelper> action)
		{
			RestClient.Request(requestHelper).Then(response =>
			{
				if (response.StatusCode == 200L && string.IsNullOrEmpty(response.Error))
				{
					if (null != action)
					{
						action(response);
						action = null;
					}
				} 
				else
				{
					if (null != action)
					{
						action(null);
						action = null;
					}
				}
			}, reject =>
			{
				if (null != action)
				{
					action(null);
					action = null;
				}

				Debug.LogError(reject.Message);
				IsHasInternet();
			}).Catch(e =>
			{
				Debug.LogError(e);
			});
		}



		/// <summary>
		/// Returns true for any reachability other than NotReachable; it says a network exists, not
		/// that the server answers.
		/// </summary>
		public bool IsHasInternet()
		{
			return !(Application.internetReachability == NetworkReachability.NotReachable);
		}
		#endregion
		
		
		

		/// <summary>
		/// Binds an invitation code to the user. The callback runs only on success with a non-null
		/// parsed body; on failure nothing is called and the error is only logged.
		/// </summary>
		public void BindInviteCode(string userId, string code, Action<CreditHttpPortData.Bind_Invitation.DataReceive> callback)
		{
			var send = new CreditHttpPortData.Bind_Invitation.DataSend();
			var query = GetCommonQueryBody();
			query.Add(send.user_id, userId);
			query.Add(send.code, code);

			RestClient.Request(GetRequestHelper_Get("/invitation/api/v1/bind_invitation_code", query))
				.Then(response => {
					// Writes the raw body to the error log for every resolved response, before the
					// status is checked.
					Debug.LogError(response.Text);
					if (response.StatusCode == 200L && string.IsNullOrEmpty(response.Error))
					{
						var data = JsonMapper.ToObject<CreditHttpPortData.Bind_Invitation.DataReceive>(response.Text);
						if (null != data) callback?.Invoke(data);
					}
					else
					{
						Debug.LogError(response.StatusCode + " >>> " + response.Error);
					}
				}, reject => {
					Debug.LogError(reject.Message);
				}).Catch(e => {
					Debug.LogError(e);
				});
		}

		/// <summary>
		/// Optional filters are added only when set: date and activityId when non-empty, and
		/// pageSize when above 0. The defaults send none of them, so they stay out of the sign.
		/// withDetail is sent as "1" or "0".
		/// </summary>
		public void GetInviteRecord(string userId, bool withDetail, Action<CreditHttpPortData.Get_Invitation_Record.DataReceive> callback,
			string date = "", int pageSize = 0,string activityId = null)
		{
			var send = new CreditHttpPortData.Get_Invitation_Record.DataSend();
			var query = GetCommonQueryBody();
			query.Add(send.user_id, userId);
			query.Add(send.with_detail, withDetail ? "1" : "0");
			if(!string.IsNullOrEmpty(date)) query.Add(send.day, date);
			if(!string.IsNullOrEmpty(activityId)) query.Add(send.activity_id, activityId);
			if(pageSize > 0) query.Add(send.page_size, pageSize.ToString());

			RestClient.Request(GetRequestHelper_Get("/invitation/api/v1/get_invitation_records", query))
				.Then(response => {
					if (response.StatusCode == 200L && string.IsNullOrEmpty(response.Error))
					{
						var data = JsonMapper.ToObject<CreditHttpPortData.Get_Invitation_Record.DataReceive>(response.Text);
						if (null != data) callback?.Invoke(data);
					}
					else
					{
						Debug.LogError(response.StatusCode + " >>> " + response.Error);
					}
				}, reject => {
					Debug.LogError(reject.Message);
				}).Catch(e => {
					Debug.LogError(e);
				});
		}
		#region mission
		/// <summary>
		/// Fetches mission info for the user; the callback runs only on success with parsed data.
		/// </summary>
		public void GetMissioninfo(string userId, Action<CreditHttpPortData.Get_Mission_Info.DataReceive> callback)
		{
			var send = new CreditHttpPortData.Get_Mission_Info.DataSend();
			var query = GetCommonQueryBody();
			query.Add(send.user_id, userId);

			RestClient.Request(GetRequestHelper_Get("/mission/api/v1/get_info", query))
				.Then(response => {
					if (response.StatusCode == 200L && string.IsNullOrEmpty(response.Error))
					{
						var data = JsonMapper.ToObject<CreditHttpPortData.Get_Mission_Info.DataReceive>(response.Text);
						if (null != data) callback?.Invoke(data);
					}
					else
					{
						Debug.LogError(response.StatusCode + " >>> " + response.Error);
					}
				}, reject => {
					Debug.LogError(reject.Message);
				}).Catch(e => {
					Debug.LogError(e);
				});
		}

		/// <summary>
		/// Submits a mission with multiple, cost, bonus and the SDK channel always present, so the
		/// defaults send multiple=1, cost=0 and bonus=0. The callback gets data on success and null
		/// on a bad status or rejection, as in GetActivityStatus.
		/// </summary>
		public void MissionSubmit(string userId, string missionId, Action<CreditHttpPortData.Mission_Submit.DataReceive> callback,int bonus=0,int cost=0,int multi=1)
		{
			var send = new CreditHttpPortData.Mission_Submit.DataSend();
			var query = GetCommonQueryBody();
			query.Add(send.user_id, userId);
			query.Add(send.mission_id, missionId);
			query.Add(send.multiple, multi.ToString());
			query.Add(send.cost, cost.ToString());
			query.Add(send.bonus, bonus.ToString());
			query.Add(send.channel, CustomExtensions.GetSDKChannel());

			RestClient.Request(GetRequestHelper_Get("/mission/api/v1/submit", query))
				.Then(response => {
					if (response.StatusCode == 200L && string.IsNullOrEmpty(response.Error))
					{
						var data = JsonMapper.ToObject<CreditHttpPortData.Mission_Submit.DataReceive>(response.Text);
						if (null != data && null != callback)
						{
							// A non-OK code in the body is only logged and the reply is still
							// passed on, so callers must check data.code themselves.
							if (data.code != (int)CreditResponseDataCode.CODE_OK)
							{
								Log.e("data.code  = " + data.code + "  missionId = " + missionId);
							}

							callback(data);
							callback = null;
						}
					}
					else
					{
						if (null != callback)
						{
							callback(null);
							callback = null;
						}
						Debug.LogError(response.StatusCode + " >>> " + response.Error);
					}
				}, reject => {
					if (null != callback)
					{
						callback(null);
						callback = null;
					}
					
					Debug.LogError(reject.Message);
				}).Catch(e => {
					Debug.LogError(e);
				});
		}

		/// <summary>
		/// Asks to multiply an earlier submission identified by recordId, with multi defaulting to
		/// 2. The callback runs only on success with parsed data.
		/// </summary>
		public void MissionSubmitMultiple(string userId, string missionId, string recordId,
			Action<CreditHttpPortData.Mission_Submit_Multi.DataReceive> callback,int multi = 2)
		{
			var send = new CreditHttpPortData.Mission_Submit_Multi.DataSend();
			var query = GetCommonQueryBody();
			query.Add(send.user_id, userId);
			query.Add(send.mission_id, missionId);
			query.Add(send.multiple, multi.ToString());
			query.Add(send.record_id, recordId);
			
			RestClient.Request(GetRequestHelper_Get("/mission/api/v1/multiply", query))
				.Then(response => {
					if (response.StatusCode == 200L && string.IsNullOrEmpty(response.Error))
					{
						var data = JsonMapper.ToObject<CreditHttpPortData.Mission_Submit_Multi.DataReceive>(response.Text);
						if (null != data) callback?.Invoke(data);
					}
					else
					{
						Debug.LogError(response.StatusCode + " >>> " + response.Error);
					}
				}, reject => {
					Debug.LogError(reject.Message);
				}).Catch(e => {
					Debug.LogError(e);
				});
		}

		/// <summary>
		/// Pages through mission records; the defaults ask for 1 day, page size 30 and page index
		/// 1. missionId is sent as a filter only when non-empty.
		/// </summary>
		public void QueryMissionRecord(string userId, Action<CreditHttpPortData.Mission_Query.DataReceive> callback,
			string missionId = null,int days = 1,int size = 30,int index = 1)
		{
			var send = new CreditHttpPortData.Mission_Query.DataSend();
			var query = GetCommonQueryBody();
			query.Add(send.user_id, userId);
			if(!string.IsNullOrEmpty(missionId)) query.Add(send.mission_id, missionId);
			query.Add(send.days, days.ToString());
			query.Add(send.page_size, size.ToString());
			query.Add(send.page_index, index.ToString());

			RestClient.Request(GetRequestHelper_Get("/mission/api/v1/query", query))
				.Then(response => {
					if (response.StatusCode == 200L && string.IsNullOrEmpty(response.Error))
					{
						var data = JsonMapper.ToObject<CreditHttpPortData.Mission_Query.DataReceive>(response.Text);
						if (null != data) callback?.Invoke(data);
					}
					else
					{
						Debug.LogError(response.StatusCode + " >>> " + response.Error);
					}
				}, reject => {
					Debug.LogError(reject.Message);
				}).Catch(e => {
					Debug.LogError(e);
				});
		}

		/// <summary>
		/// Sends a count query for one mission over the given number of days; on success the reply
		/// body is written to the error log.
		/// </summary>
		public void QueryMissionFinishCount(string userId, string missionId, int days = 1, Action<CreditHttpPortData.Mission_Count.DataReceive> callback = null)
		{
			var send = new CreditHttpPortData.Mission_Count.DataSend();
			var query = GetCommonQueryBody();
			query.Add(send.user_id, userId);
			query.Add(send.mission_id, missionId);
			query.Add(send.days, days.ToString());

			RestClient.Request(GetRequestHelper_Get("/mission/api/v1/count", query))
				.Then(response => {
					if (response.StatusCode == 200L && string.IsNullOrEmpty(response.Error))
					{
						Debug.LogError(response.Text);
					}
					else
					{
						Debug.LogError(response.StatusCode + " >>> " + response.Error);
					}
				}, reject => {
					Debug.LogError(reject.Message);
				}).Catch(e => {
					Debug.LogError(e);
				});
		}
		#endregion
		
		#region 

		/// <summary>
		/// Stores val under key for the user. Because this is a GET, the key and value travel in
		/// the query string and are part of the sign.
		/// </summary>
		public void StoreUserData(string userId, string key, string val, Action<CreditHttpPortData.Store_Data.DataReceive> callback = null) 
		{
			var send = new CreditHttpPortData.Store_Data.DataSend();
			var query = GetCommonQueryBody();
			query.Add(send.user_id, userId);
			query.Add(send.key, key);
			query.Add(send.value, val);

			RestClient.Request(GetRequestHelper_Get("/app_login/api/v1/store_data", query))
				.Then(response => {
					if (response.StatusCode == 200L && string.IsNullOrEmpty(response.Error))
					{
						var data = JsonMapper.ToObject<CreditHttpPortData.Store_Data.DataReceive>(response.Text);
						if (null != data) callback?.Invoke(data);
					}
					else
					{
						Debug.LogError(response.StatusCode + " >>> " + response.Error);
					}
				}, reject => {
					Debug.LogError(reject.Message);
				}).Catch(e => {
					Debug.LogError(e);
				});
		}

		/// <summary>
		/// Reads back the value stored under key; the callback runs only on success with parsed
		/// data.
		/// </summary>
		public void RetrieveUserData(string userId, string key, Action<CreditHttpPortData.Retrieve_Data.DataReceive> callback = null)
		{
			var send = new CreditHttpPortData.Retrieve_Data.DataSend();
			var query = GetCommonQueryBody();
			query.Add(send.user_id, userId);
			query.Add(send.key, key);

			RestClient.Request(GetRequestHelper_Get("/app_login/api/v1/retrieve_data", query))
				.Then(response => {
					if (response.StatusCode == 200L && string.IsNullOrEmpty(response.Error))
					{
						var data = JsonMapper.ToObject<CreditHttpPortData.Retrieve_Data.DataReceive>(response.Text);
						if (null != data) callback?.Invoke(data);
					}
					else
					{
						Debug.LogError(response.StatusCode + " >>> " + response.Error);
					}
				}, reject => {
					Debug.LogError(reject.Message);
				}).Catch(e => {
					Debug.LogError(e);
				});
		}
		#endregion
		
		#region
		/// <summary>
		/// Registers a guest with initial_coin and is_risky fixed at "0" and an install timestamp
		/// from GetTimeStamp, separate from the common timestamp taken from GetTimeStampUni. It
		/// goes through Request, so any failure arrives as a null response, is logged, and the
		/// callback is not called.
		/// </summary>
		public void RegisterGuest(Action<CreditHttpPortData.UserDataReceive> callback)
		{
			var send = new CreditHttpPortData.Guest_Register.DataSend();
			var query = GetCommonQueryBody();
			query.Add(send.installed_ts, CustomExtensions.GetTimeStamp());
			query.Add(send.initial_coin, "0");
			query.Add(send.is_risky,"0");

			Request(GetRequestHelper_Get("/app_login/api/v1/register", query),response =>
			{
				if (null != response)
				{
					var data = JsonMapper.ToObject<CreditHttpPortData.UserDataReceive>(response.Text);
					if (null != data)
					{
						callback?.Invoke(data);
					}
				}
				else
				{
					Debug.LogError("register request failed");
				}
			});

		}

		/// <summary>
		/// Overload that registers through a social login: it also sends the channel and app_id,
		/// with social as bind_type and code as bind_code. Failures are handled the same way as in
		/// the other overload.
		/// </summary>
		public void RegisterGuest(string appId,string code,string social, Action<CreditHttpPortData.UserDataReceive> callback)
		{
			var send = new CreditHttpPortData.Guest_Register_Social.DataSend();
			var query = GetCommonQueryBody();
			query.Add(send.installed_ts, CustomExtensions.GetTimeStamp());
			query.Add(send.initial_coin, "0");
			query.Add(send.is_risky,"0");
			query.Add(send.channel,CustomExtensions.GetSDKChannel());
			query.Add(send.app_id,appId);
			query.Add(send.bind_type,social);
			query.Add(send.bind_code,code);

			Request(GetRequestHelper_Get("/app_login/api/v1/register_by_sns", query),response =>
			{
				if (null != response)
				{
					var data = JsonMapper.ToObject<CreditHttpPortData.UserDataReceive>(response.Text);
					if (null != data)
					{
						callback?.Invoke(data);
					}
				}
				else
				{
					Debug.LogError("register_by_sns request failed");
				}
			});
		}

		/// <summary>
		/// Fetches the user's info and passes the parsed reply to the callback on success.
		/// </summary>
		public void GetUserInfo(string userId, Action<CreditHttpPortData.UserDataReceive> callback)
		{
			var send = new CreditHttpPortData.Get_User_Info.DataSend();
			var query = GetCommonQueryBody();
			query.Add(send.user_id, userId);

			RestClient.Request(GetRequestHelper_Get("/app_login/api/v1/user_info", query))
				.Then(response => {
					if (response.StatusCode == 200L && string.IsNullOrEmpty(response.Error))
					{
						var data = JsonMapper.ToObject<CreditHttpPortData.UserDataReceive>(response.Text);
						if (null != data)
						{
							callback?.Invoke(data);
						}

						// Null-conditional access means a null reply or a missing data object logs
						// null here instead of throwing.
						Log.w(data?.data?.device_id);
						Log.w(data?.data?.id);
					}
					else
					{
						Debug.LogError(response.StatusCode + " >>> " + response.Error);
					}
				}, reject => {
					Debug.LogError(reject.Message);
				}).Catch(e => {
					Debug.LogError(e);
				});
		}
		#endregion


		#region socail
		/// <summary>
		/// Binds a social account to an existing user, sending social as bind_type and code as
		/// bind_code. The reply is parsed as UserDataReceive and passed on only on success.
		/// </summary>
		public void BindSocial(string appId,string userId,string code,string social,Action<CreditHttpPortData.UserDataReceive> callback)
		{
			var send = new CreditHttpPortData.Bind_Social.DataSend();
			var query = GetCommonQueryBody();

			query.Add(send.app_id, appId);
			query.Add(send.user_id, userId);
			query.Add(send.bind_type, social);
			query.Add(send.bind_code, code);

			RestClient.Request(GetRequestHelper_Get("/app_login/api/v1/bind", query))
				.Then(response => {
					if (response.StatusCode == 200L && string.IsNullOrEmpty(response.Error))
					{
						var data = JsonMapper.ToObject<CreditHttpPortData.UserDataReceive>(response.Text);
						if (null != data)
						{
							callback?.Invoke(data);
						}
					}
					else
					{
						Debug.LogError(response.StatusCode + " >>> " + response.Error);
					}
				}, reject => {
					Debug.LogError(reject.Message);
				}).Catch(e => {
					Debug.LogError(e);
				});
		}

		/// <summary>
		/// Sends the same four fields as BindSocial, reusing its DataSend names, to the bind_check
		/// path; on success the reply body is only written to the log.
		/// </summary>
		public void BindSocialCheck_Wechat(string appId, string userId, string code, string social,
			Action<CreditHttpPortData.Bind_Social_Check.DataReceive> callback = null)
		{
			var send = new CreditHttpPortData.Bind_Social.DataSend();
			var query = GetCommonQueryBody();

			query.Add(send.app_id, appId);
			query.Add(send.user_id, userId);
			query.Add(send.bind_type, social);
			query.Add(send.bind_code, code);

			RestClient.Request(GetRequestHelper_Get("/app_login/api/v1/bind_check", query))
				.Then(response => {
					if (response.StatusCode == 200L && string.IsNullOrEmpty(response.Error))
					{
						Debug.LogError(response.Text);
					}
					else
					{
						Debug.LogError(response.StatusCode + " >>> " + response.Error);
					}
				}, reject => {
					Debug.LogError(reject.Message);
				}).Catch(e => {
					Debug.LogError(e);
				});
		}
		#endregion

		#region Withdraw
		/// <summary>
		/// Fetches withdrawal info for the user; the callback runs only on success with parsed
		/// data.
		/// </summary>
		public void GetWithdrawInfo(string userId, Action<CreditHttpPortData.Get_Withdraw_Info.DataReceive> callback)
		{
			var send = new CreditHttpPortData.Get_Withdraw_Info.DataSend();
			var query = GetCommonQueryBody();
			query.Add(send.user_id, userId);

			RestClient.Request(GetRequestHelper_Get("/withdraw/api/v1/get_info", query))
				.Then(response => {
					if (response.StatusCode == 200L && string.IsNullOrEmpty(response.Error))
					{
						var data = JsonMapper.ToObject<CreditHttpPortData.Get_Withdraw_Info.DataReceive>(response.Text);
						if (null != data)
						{
							callback?.Invoke(data);
						}
					}
					else
					{
						Debug.LogError(response.StatusCode + " >>> " + response.Error);
					}
				}, reject => {
					Debug.LogError(reject.Message);
				}).Catch(e => {
					Debug.LogError(e);
				});
		}
		
		/// <summary>
		/// Requests a withdrawal tied to missionId, carrying the real name and ID card number.
		/// payRemark and comment are always sent, as empty strings by default, so they are always
		/// signed, unlike the skipped empty filters in GetInviteRecord.
		/// </summary>
		public void WithdrawRequest(string userId, string missionId, string realName, string cardId,
			Action<CreditHttpPortData.Withdraw_Request.DataReceive> callback, string payRemark = "", string comment = "") {
			var send = new CreditHttpPortData.Withdraw_Request.DataSend();
			var query = GetCommonQueryBody();
			query.Add(send.user_id, userId);
			query.Add(send.mission_id, missionId);
			query.Add(send.real_name, realName);
			// Because the request is a GET, these personal fields travel in the URL query string.
			query.Add(send.id_card, cardId);
			query.Add(send.pay_remark, payRemark);
			query.Add(send.comment, comment);
			query.Add(send.channel,CustomExtensions.GetSDKChannel());
			

			RestClient.Request(GetRequestHelper_Get("/withdraw/api/v1/request_withdraw", query))
				.Then(response => {
					if (response.StatusCode == 200L && string.IsNullOrEmpty(response.Error))
					{
						var data = JsonMapper.ToObject<CreditHttpPortData.Withdraw_Request.DataReceive>(response.Text);
						if (null != data)
						{
							callback?.Invoke(data);
						}
					}
					else
					{
						Debug.LogError(response.StatusCode + " >>> " + response.Error);
					}
				}, reject => {
					Debug.LogError(reject.Message);
				}).Catch(e => {
					Debug.LogError(e);
				});
		}
		#endregion
		
	}
}
