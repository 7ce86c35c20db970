/*
 * Downloads a cross-promotion banner list and its banner images, then serves them by index to
 * callers. OnUpdateManager drives a state machine, one step per update: it requests the
 * description file, lets ParseDescFile turn matching lines into queued PictureRequest entries,
 * then downloads the queued images one at a time into m_WebPictures. The getters return data only
 * once the state is FINISHED. A static last-view stamp, restored from and saved to the persistence
 * manager, decides which banners CountNumNotSeenBanners treats as unseen.
 */
using UnityEngine;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System;
 
public class CCrossPromotionManager : CDralaviaManagerBase {
 
        private const string m_sBaseURL = "http://apps.publisher.example/dralavia/";
        private const string m_DescFile = "news.txt";
		private const string m_AppId = "YOUR_APP_ID";
		private const int m_iPictureWidth = 768;
		private const int m_iPictureHeight = 256;
		/// <summary>
		/// Static, so it is shared by every instance; it is compared against each banner's
		/// m_TimeStamp.
		/// </summary>
		private static ulong m_LastViewTimeStamp = 0;
 
        //states
        private enum ESTATE {
            NONE = -1,
            INIT = 0,
            REQUEST_DESC = 1,
            PARSE_DESC = 2,
            REQUEST_PICTURES = 3,
            FINISHED = 4,
            FAILED = 5,
        }
		
		/// <summary>
		/// One banner line from the description file, later holding its downloaded texture; m_Url
		/// is the image address built from the base URL.
		/// </summary>
		private struct PictureRequest {
		     public string m_Url;
			 public bool   m_bNew;
			 public ulong  m_TimeStamp;
			 public string m_AppStoreUrl;
			 public Texture2D m_Tex;
			 public string m_AppId;
		};
		
		/// <summary>
		/// Incremented together with each m_WebPictures.Add, so it always equals
		/// m_WebPictures.Count and bounds the index getters.
		/// </summary>
		public int m_iNumCrossPictures {
			get;
			private set;
		}
		
		public int m_iNumNewPictures {
			get;
			private set;
		}
		
		
		private static CCrossPromotionManager sm_instance = null;
		
		public static ulong LastViewTimeStamp {
			get
			{
				return m_LastViewTimeStamp;
			}
			set
			{
				m_LastViewTimeStamp = value;
			}
		}
		
		
		/// <summary>
		/// Fetched lazily from the master manager on first access and cached.
		/// </summary>
		public static CCrossPromotionManager Instance {
			get {
				if(sm_instance == null) {
					sm_instance = CDralaviaMasterManager.Instance.Get<CCrossPromotionManager> ();
				}
				return sm_instance;
			}
		}
 
		//stuff
		private ESTATE m_eState = ESTATE.NONE;
		/// <summary>
		/// Filled by ParseDescFile and drained one entry at a time in REQUEST_PICTURES.
		/// </summary>
		private Queue<PictureRequest> m_DownloadQueue = new Queue<PictureRequest>();
		/// <summary>
		/// In REQUEST_PICTURES, null means no download is in flight and the next queued entry may
		/// start.
		/// </summary>
		private WWW m_wwwRequest = null;
		/// <summary>
		/// Holds the entry being downloaded; ParseDescFile also writes offending raw lines into it
		/// on errors, which GetLastRequest then exposes.
		/// </summary>
		private PictureRequest m_sLastRequest;
		private List<PictureRequest> m_WebPictures = new List<PictureRequest>();
		
		
		//---------------------------------------
		public CCrossPromotionManager() : base() {
			m_iNumCrossPictures = 0;
			m_iNumNewPictures = 0;
		}
		
		//---------------------------------------
		protected override void OnAddManager() {
			// Moves out of NONE so the first OnUpdateManager call starts the description download.
			m_eState = ESTATE.INIT;
		}
		
		
		//---------------------------------------
		public int CountNumNotSeenBanners() {
			int iCount = 0;        
            for (int i = 0; i < m_WebPictures.Count; ++i)
            {
				CDralaviaDebug.Log("CCrossPromoManager: Banner: [" + m_WebPictures[i].m_Url + "] -> m_TimeStamp: " + m_WebPictures[i].m_TimeStamp + " m_LastViewTimeStamp: " + m_LastViewTimeStamp);
                // Strictly greater, so a banner stamped equal to the last view counts as already
                // seen.
                if (m_WebPictures[i].m_TimeStamp > m_LastViewTimeStamp)
                {
					CDralaviaDebug.Log("CCrossPromoManager: Banner is new!");
                    ++iCount;
                }
            }
            
            return iCount;
		}
		
		//---------------------------------------
		public string GetUrl () {
			return m_sBaseURL + m_DescFile;
		}
		
		
		public string GetPicSize() {
			return m_iPictureWidth + " x " + m_iPictureHeight;
		}
		
		public string GetAppId() {
			return m_AppId;
		}
		
		//---------------------------------------
		public int GetQueueLength () {
			return m_DownloadQueue.Count;
		}
		
		//---------------------------------------
		public string GetLastRequest () {
			return m_sLastRequest.m_Url;
		}
 
 		//---------------------------------------
		public string GetStateText () {
			return m_eState.ToString();
		}
 
 		//---------------------------------------
		public bool DownloadFinished () {
			return (m_eState == ESTATE.FINISHED);
		}
		
		//---------------------------------------
		public Texture2D GetTexture(int iIndex) {
			
			if(!DownloadFinished())
				return null;
			
			// m_iNumCrossPictures matches the list count, so indexes past the loaded banners
			// return null.
			if(iIndex >= m_iNumCrossPictures)
				return null;
			
            return (m_WebPictures[iIndex].m_Tex);
        }
		
		//---------------------------------------
		public string GetUrlLink(int iIndex) {
			
			if(!DownloadFinished())
				return string.Empty;
			
			if(iIndex >= m_iNumCrossPictures)
				return string.Empty;
			
            return (m_WebPictures[iIndex].m_Url);
        }
 
		public string GetAppId(int iIndex) {
			
			if(!DownloadFinished())
				return string.Empty;
			
			if(iIndex >= m_iNumCrossPictures)
				return string.Empty;
			
            return (m_WebPictures[iIndex].m_AppId);
        }
		
 
		public string GetAppStoreLink(int _iIndex) {
							
			if(!DownloadFinished())
				return string.Empty;
			
			if(_iIndex >= m_iNumCrossPictures)
				return string.Empty;
			
            return (m_WebPictures[_iIndex].m_AppStoreUrl);
        }
		
		//---------------------------------------
		protected override void OnUpdateManager(float aTimeElapsed) {
			
			switch(m_eState) {
				// Starts the description request and restores the last-view stamp; if persistence
				// is not available yet, the stamp keeps its current value.
				case ESTATE.INIT: {
					m_sLastRequest.m_Url = GetUrl();
					m_wwwRequest = new WWW(m_sLastRequest.m_Url);
					m_eState = ESTATE.REQUEST_DESC;
					
					Schach_und_Matt.CPersistenceManager persistenceManager = CDralaviaMasterManager.Instance.Get<Schach_und_Matt.CPersistenceManager>();
				    if(persistenceManager != null)
					{
						m_LastViewTimeStamp = persistenceManager.preferencesData.CrossPromoManagerLastViewedDate;
						CDralaviaDebug.Log("CCrossPromotionManager: Restoring m_LastViewTimeStamp to " + m_LastViewTimeStamp);
					}
					else 
					{
						CDralaviaDebug.LogWarning("CCrossPromotionManager: Could not restore m_LastViewTimeStamp from persistence, because persistence is not yet ready.");
					}
					
				} break;
				
				case ESTATE.REQUEST_DESC: {
					// Polled every update until the request completes; any error ends in FAILED,
					// and FAILED has no case, so nothing further happens.
					if(m_wwwRequest.isDone) {
						if(m_wwwRequest.error == null)
							m_eState = ESTATE.PARSE_DESC;
						else {
							m_eState = ESTATE.FAILED;
							m_wwwRequest = null;
						}
					}
							
				} break;
 
				case ESTATE.PARSE_DESC: {
					ParseDescFile ();
					
					m_wwwRequest = null;
					
					// An empty queue, from no matching lines, finishes straight away without image
					// downloads.
					if(m_DownloadQueue.Count == 0)
						m_eState = ESTATE.FINISHED;
					else
						m_eState = ESTATE.REQUEST_PICTURES;
 
 
				} break;
				
				case ESTATE.REQUEST_PICTURES: {
					// With no download running, start the next queued image or finish when the
					// queue is empty.
					if(m_wwwRequest == null) {
						if(m_DownloadQueue.Count > 0) {
							m_sLastRequest = m_DownloadQueue.Dequeue();
							
							CDralaviaDebug.Log("Request Image: " + m_sLastRequest.m_Url);
							m_wwwRequest= new WWW(m_sLastRequest.m_Url);
						} else
							m_eState = ESTATE.FINISHED;
					} else {
						if(m_wwwRequest.isDone) {
							if(m_wwwRequest.error == null) {
								// Assignment inside the condition: the texture is stored and then
								// tested through UnityEngine.Object's bool conversion, so a null
								// texture skips the add.
								if(m_sLastRequest.m_Tex = InitWebTexture(m_wwwRequest, m_iPictureWidth, m_iPictureHeight)) {
									// PictureRequest is a struct, so the list receives a copy;
									// clearing m_Tex afterwards leaves the stored texture in
									// place.
									m_WebPictures.Add(m_sLastRequest);
									
									m_sLastRequest.m_Tex = null;
									
									if(m_sLastRequest.m_bNew)
										++m_iNumNewPictures;
									
									++m_iNumCrossPictures;
								}
							}
								
							// Runs whether the download succeeded or not, so a failed image is
							// dropped and the next update dequeues the next one.
							m_wwwRequest = null;
						}
					}
				} break;
			}
			
		}
		
		public void UpdateLastView()
		{
			System.DateTime d = System.DateTime.Today;
			// Packs the day as year*10000 + month*100 + day; for example month 3, day 7 adds 307,
			// so later days always give larger numbers.
			m_LastViewTimeStamp = (ulong)(d.Year*10000 + d.Month*100 + d.Day);
			CDralaviaDebug.Log("CCrossPromotionManager: Updating last view timestamp to: " + m_LastViewTimeStamp);
			
			var persistenceManager = CDralaviaMasterManager.Instance.Get<Schach_und_Matt.CPersistenceManager>();
			// Written through to persistence at once so INIT can restore it on the next start.
			persistenceManager.preferencesData.CrossPromoManagerLastViewedDate = m_LastViewTimeStamp;
			persistenceManager.SavePreferencesData();
		}
		//---------------------------------------
		private void ParseDescFile () {
			// Lines whose first column does not equal this code, ignoring case, are skipped.
			string lang = GetSystemLanguageId();
 
		    StringReader rd = new StringReader (m_wwwRequest.text);
		    string rawtext = "";
		    
			// Each line is first stripped of newline, carriage return and tab at both ends, then
			// of spaces; a tab behind a leading space survives.
			char[] rem =  {'\n', '\r', '\t'};
			char[] rem2 = {' '};
			
			// Counts processed non-empty lines; lines skipped with continue do not increment it,
			// so a single-column header is only recognised while i is still 0.
			int i = 0;
			ulong lastModified = 0;
			while((rawtext = rd.ReadLine()) != null) {
				//ignore 2nd whitespace //remove whitespaces
				rawtext = rawtext.Trim(rem);
				rawtext = rawtext.TrimEnd(rem2);
				rawtext = rawtext.TrimStart(rem2);
				
				if(rawtext.Length == 0) {} else {
					string[] split = rawtext.Split('|');
					
					// Header line: its first 8 characters parse as the reference stamp; shorter or
					// non-numeric text throws, is caught, and sets FAILED.
					if(split.Length == 1 && i==0) {
						//Modification-Date
						try {
							lastModified = System.UInt64.Parse(rawtext.Substring(0,8));
						} catch {
							CDralaviaDebug.LogError("CCrossPromotionManager -> Invalid UInt64 Format for last Modification-Date:" + rawtext);
							
							m_sLastRequest.m_Url = rawtext;
							m_eState = ESTATE.FAILED;
							return;
						}
					} else if(split.Length == 10) {
						PictureRequest pr = new PictureRequest();
					    
						//remove whitespaces
						for(int j = 0; j < 10; j++) {
							split[j] = split[j].Trim(rem);
							split[j] = split[j].TrimEnd(rem2);
							split[j] = split[j].TrimStart(rem2);
						}
						
						//lang check
						if(string.Compare(split[0], lang, true) != 0)
							continue;
 
						//AppId can't be the same
						if(string.Compare(split[2], m_AppId, true) == 0)
							continue;
						
						//Device check
						bool notMatch = true;
						// The banner is kept if any of the five flag columns passes
						// IsValidForThisDevice.
						for(int j = 0; j < 5; j++) {
							if(IsValidForThisDevice(j, split[5+j])) {
								notMatch = false;
								break;
							}
						}
						
						if(notMatch) {
							CDralaviaDebug.Log("CCrossPromotionManager -> Ignore while invalid Device: " + rawtext);					
							continue;
						}
						
						//Modification-Date
						ulong n = 0;
						try {
							// Banner stamp from the first 8 characters of column 1; it is marked
							// new when not older than the header stamp, which stays 0 without a
							// header.
							n = System.UInt64.Parse(split[1].Substring(0,8));
							pr.m_TimeStamp = n;
							
							if(n >= lastModified) 
								pr.m_bNew = true;
							else
								pr.m_bNew = false;
								
						} catch {
							CDralaviaDebug.LogError("CCrossPromotionManager -> Invalid UInt64 Format for Modification-Date: " + rawtext);
							m_sLastRequest.m_Url = rawtext;
							continue;
						}
 
						//Image-File
						if(split[3].Length > 0) {
							pr.m_Url = m_sBaseURL + split[3];
						} else {
							CDralaviaDebug.LogError("CCrossPromotionManager -> No Image-File given: " + rawtext);
							m_sLastRequest.m_Url = rawtext;
							continue;
						}
						
						//Appstore-Url
						if(split[4].Length > 0) {
							pr.m_AppStoreUrl = split[4];
						} else {
							CDralaviaDebug.LogError("CCrossPromotionManager -> No Appstore-Url given: " + rawtext);
							m_sLastRequest.m_AppStoreUrl = rawtext;
							continue;
						}
						
						//AppId
						if(split[2].Length > 0) {
							pr.m_AppId = split[2];
						} else {
							CDralaviaDebug.LogError("CCrossPromotionManager -> No App-Id given: " + rawtext);
							m_sLastRequest.m_AppId = rawtext;
							continue;
						}
						
						// Only lines that pass every check reach the queue, in file order.
						m_DownloadQueue.Enqueue(pr);						
					} else {
						CDralaviaDebug.LogError("CCrossPromotionManager -> Invalid Line: " + rawtext + "\n");
						CDralaviaDebug.LogError("CCrossPromotionManager: line columns len: " + split.Length);
					}
					
					++i;
				}
			}
		}
		
		//---------------------------------------
		private string GetSystemLanguageId() {
            // Unlisted system languages fall back to "en", and Chinese maps to "cn".
            string l = "";
 
            switch (Application.systemLanguage) {
                case SystemLanguage.English: {
                    l = "en";
                    break;
                } case SystemLanguage.German: {
                    l = "de";
                    break;
                } case SystemLanguage.French: {
                    l = "fr";
                    break;
                } case SystemLanguage.Chinese: {
                    l = "cn";
                    break;
                } case SystemLanguage.Japanese: {
                    l = "ja";
                    break;
                } case SystemLanguage.Italian: {
                    l = "it";
                    break;
                } case SystemLanguage.Spanish: {
                    l = "es";
                    break;
                } case SystemLanguage.Russian: {
                    l = "ru";
                    break;
                } default: {
                    l = "en";
                    break;
                }
            }
            
            return l;
        }
 
		//---------------------------------------
		private bool IsValidForThisDevice (int idx, string data) {
			// Only the fifth flag column (split[9]) can match, and only when it equals "1",
			// ignoring case.
			if(idx == 4) {
				CDralaviaDebug.Log ("cpm android true");
				if(string.Compare (data, "1", true) == 0)
					return true;
			}
			
			return false;
		}
 
		//---------------------------------------
        private Texture2D InitWebTexture(WWW req, int width, int height) {
			// Returns null for a missing request or non-positive size so the caller skips the
			// banner.
			if ((req == null) || (width <= 0) || (height <= 0)) {
				return null;
		    }
 
			Texture2D tex = new Texture2D(width, height, TextureFormat.RGBA32, true);
			if (tex == null) {
				return null;
			}
 
			// The downloaded image data replaces the texture contents, and the texture is then
			// compressed.
			req.LoadImageIntoTexture(tex);
			tex.Compress(false);
			return tex;
        }
}
