using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

/// <summary>
/// Global social networking system.
/// </summary>
public class GlobalSNS{

	public static bool m_isFBLoggedIn = false;

	public static string m_fbCommunityPageId = "YOUR_FB_PAGE_ID";
	public static string m_fbCommunityPage = "www.facebook.com/pages/Sample-Page/YOUR_FB_PAGE_ID";
	public static string m_twConsumerKey = "YOUR_TWITTER_CONSUMER_KEY";
	public static string m_twConsumerSecret = "YOUR_TWITTER_CONSUMER_SECRET";

	public static string m_appID = "YOUR_FB_APP_ID";
	public static string m_appSecret = "YOUR_FB_APP_SECRET";
	public static string m_appAccessToken = string.Empty;

	public static string m_userID = string.Empty;
	public static string m_name = string.Empty;
	public static string m_userName = string.Empty;
	public static int m_fbScore = 0;
	public static int m_fbRank = 0;

	/// <summary>
	/// Each user, request and picture is a Hashtable with string keys. A user holds rank, id, name
	/// and score; a request holds msg_id, id, name, data, time and count; a picture holds id and
	/// texture.
	/// </summary>
	public static ArrayList m_users = new ArrayList();
	public static ArrayList m_appRequests = new ArrayList();
	public static ArrayList m_pictures = new ArrayList();

	public static Queue m_nameQueue = new Queue();

	public static int m_countUserName = 0;
	public static int m_countUserPic = 0;

	public static string m_msgIdToRemove;
	
	/// <summary>
	/// Adds the user.
	/// </summary>
	/// <param name="user">User.</param>
	public static void AddUser(int rank, string id, string name, string score) {
		
		Hashtable user = new Hashtable();
		user["rank"] = rank;
		user["id"] = id;
		user["name"] = name;
		user["score"] = score;
		
		m_users.Add(user);

		// For the logged-in user, rank and score are copied, and the score overwrites
		// GlobalStorage.m_highScore. A non-numeric score makes Convert.ToInt32 throw
		// FormatException.
		if(id == m_userID){
			m_fbRank = rank;
			m_fbScore = Convert.ToInt32(score);
			GlobalStorage.m_highScore = m_fbScore;							//덮어 써질수 있음. 
		}
	}

	public static Hashtable GetUser(int index) {
		// The index must be non-negative, since only the upper bound is checked.
		if(index >= m_users.Count){
			return null;
		}
		
		return m_users[index] as Hashtable;
	}

	/// <summary>
	/// Sets the name of the user name by identifier.
	/// </summary>
	/// <param name="id">Identifier.</param>
	/// <param name="username">Username.</param>
	public static void SetUserNameById(string id, string username){
		
		// Only the first matching user is renamed, but every request from that id is.
		foreach(Hashtable user in m_users) {
			if(user["id"].ToString() == id){
				user["name"] = username;
				break;
			}
		}

		foreach(Hashtable request in m_appRequests){
			if(request["id"].ToString() == id){
				request["name"] = username;
			}
		}
	}

	/// <summary>
	/// Gets the count.
	/// </summary>
	/// <returns>The count.</returns>
	public static int GetUserCount() {
		return m_users.Count;
	}
	
	/// <summary>
	/// Removes all users.
	/// </summary>
	public static void RemoveAllUsers() {
		m_users.Clear();
	}

	
	/// <summary>
	/// Gets the first rank identifier.
	/// </summary>
	/// <returns>The first rank identifier.</returns>
	public static string GetFirstRankId() {
		string id = string.Empty;
		
		// Returns the first entry that is not the player, so the result depends on the order of
		// m_users. Returns an empty string if there is none.
		foreach(Hashtable user in m_users) {
			if(user["id"].ToString() != m_userID) {
				id = user["id"].ToString();
				break;
			}
		}
		
		return id;
	}

	/// <summary>
	/// Gets the passed user
	/// 내 바로 앞 순위사람을 찾아서 리턴한다.	
	/// 자기보다 점수가 낮은 상위 순위 사람을 찾아 리턴 (자기 상위 순이 아님)
	/// </summary>
	/// <returns>The passed user.</returns>
	/// <param name="myScore">My score.</param>
	public static Hashtable GetPassedUser(int myScore){
		
		// Returns the first other user, in list order, whose score is below myScore and whose rank
		// number is smaller than the player's. Example: a player at rank 5 with 900 points gets a
		// rank 3 user with 800. Rank 1 always gets null.
		if(m_fbRank == 1){
			return null;
		}
		
		for(int i=0, len=GetUserCount(); i<len; ++i){
			Hashtable temp = m_users[i] as Hashtable;
			
			//기준 자신은 제외
			if(temp["id"].ToString() == m_userID){
				continue;
			}

			int tempRank = Convert.ToInt32(temp["rank"].ToString());
			int tempScore = Convert.ToInt32(temp["score"].ToString());

			//점수 체크: 
			if(myScore > tempScore) {
				//실수 방지: 순위 체크.
				//순위점수는 거꾸로이다. 
				if(m_fbRank > tempRank) {
					return temp;
				}
			}

		}
		
		return null;
	}

	public static Hashtable GetUser(string id) {
		
		foreach(Hashtable user in m_users) {
			if(user["id"].ToString() == id){
				return user;
			}
		}
		
		return null;
	}

	/// <summary>
	/// Adds the app request.
	/// </summary>
	/// <param name="request">Request.</param>
	public static void AddAppRequest(string msgId, string id, string name, string data, string time) {	

		Hashtable request = new Hashtable();
		request["msg_id"] = msgId;
		request["id"] = id;
		request["name"] = name;
		request["data"] = data;
		request["time"] = time;
		request["count"] = 1;
		
		m_appRequests.Add(request);
	}

	/// <summary>
	/// Gets the app request.
	/// </summary>
	/// <returns>The app request.</returns>
	/// <param name="index">Index.</param>
	public static Hashtable GetAppRequest(int index) {
		// The index must be non-negative, since only the upper bound is checked.
		if(index >= m_appRequests.Count){
			return null;
		}
		return m_appRequests[index] as Hashtable;
	}

	/// <summary>
	/// Gets the app request.
	/// </summary>
	/// <returns>The app request.</returns>
	/// <param name="id">Identifier.</param>
	public static Hashtable GetAppRequest(string id) {
		
		foreach(Hashtable request in m_appRequests){
			if(request["id"].ToString() == id){
				return request;
			}
		}
		return null;
	}
	/// <summary>
	/// Gets the count of the app requests.
	/// </summary>
	/// <returns>The app requests count.</returns>
	public static int GetAppRequestsCount() {
		return m_appRequests.Count;
	}
	/// <summary>
	/// Removes all app requests.
	/// </summary>
	public static void RemoveAllAppRequests() {
		m_appRequests.Clear();
	}

	/// <summary>
	/// Gets the first request identifier.
	/// </summary>
	/// <returns>The first request identifier.</returns>
	public static string GetFirstRequestId() {
		string id = string.Empty;
		
		foreach(Hashtable request in m_appRequests) {
			if(request["msg_id"].ToString() != m_userID) {
				id = request["msg_id"].ToString();
				break;
			}
		}
		
		return id;
	}

	/// <summary>
	/// Gets the msg ids by user identifier.
	/// </summary>
	/// <returns>The msg identifiers by user identifier.</returns>
	/// <param name="id">Identifier.</param>		//해당 유저의 모든 리퀘스트 msg_id 리턴
	public static ArrayList GetMsgIdsByUserId(string id) {
		
		// Always returns a new list, which is empty when the user has no requests.
		ArrayList list = new ArrayList();
		
		foreach(Hashtable request in m_appRequests) {
			if(request["id"].ToString() == id) {
				list.Add(request["msg_id"].ToString());
			}
		}
		
		return list;
	}

	/// <summary>
	/// Removes the app request by msg identifier.
	/// </summary>
	/// <param name="id">Identifier.</param>
	public static void RemoveAppRequestByMsgId(string id) {
		
		foreach(Hashtable request in m_appRequests){
			if(request["msg_id"].ToString() == id){
				// Returning right after Remove keeps the enumerator from being advanced over the
				// changed list.
				m_appRequests.Remove(request);
				return;
			}
		}
	}

	/// <summary>
	/// Adds the picture.
	/// </summary>
	/// <param name="id">Identifier.</param>
	/// <param name="tex">Tex.</param>
	public static void AddPicture(string id, Texture2D tex){
		
		Hashtable picture = new Hashtable();
		picture["id"] = id;
		picture["texture"] = tex;
		
		m_pictures.Add(picture);
	}
	/// <summary>
	/// Gets the picture.
	/// </summary>
	/// <returns>The picture.</returns>
	/// <param name="id">Identifier.</param>
	public static Texture2D GetPicture(string id) {
		
		// Returns the first match. AddPicture does not replace an existing id, so adding the same
		// id again still returns the older texture.
		foreach(Hashtable picture in m_pictures){
			if(picture["id"].ToString() == id){
				return picture["texture"] as Texture2D;
			}
		}
		return null;
	}
	/// <summary>
	/// Gets the count of the pictures.
	/// </summary>
	/// <returns>The pictures count.</returns>
	public static int GetPicturesCount() {
		return m_pictures.Count;
	}
	/// <summary>
	/// Removes all pictures.
	/// </summary>
	public static void RemoveAllPictures() {
		m_pictures.Clear();
	}








}
