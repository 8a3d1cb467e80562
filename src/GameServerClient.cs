/*
 * A Unity component that talks to a web back end and builds game levels from the replies. Each
 * request coroutine builds a name=value query, transforms it with cryptStr, URL-escapes it onto a
 * configured endpoint, waits on a WWW request, and then reports through an integer status field
 * and the attached GUIText. Login, registration, credential update and password reminder each set
 * their status to 0, then to 1 or a failure code, and reset it to 0 one frame later, so a caller
 * polling it has only that frame to read the result. getLevel fills the shared arrObject grid and
 * iObjects, then starts createObject to spawn prefabs and floor tiles from those rows. Scratch
 * fields such as sToEncrParam, sEncrParam, sDecr and the counter i are shared by every coroutine
 * and hold whatever the latest request wrote.
 */
using Boo.Lang.Runtime;
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class GameServerClient : MonoBehaviour
{
 /// <summary>
 /// Callback named in Main's page script; it expects a pipe-separated "id|name|token" string. For
 /// example, "42|Ann|abc" gives userId 42, username "Ann" and gameAuthToken "abc". The calls are
 /// late-bound because the argument arrives as object, and isKongregate is set first so it is true
 /// even if parsing later stops.
 /// </summary>
 public virtual void OnKongregateAPILoaded(object userInfoString)
	{
		this.isKongregate = true;
		// "|"[0] takes the first char of the string, so Split receives the single separator
		// character '|'.
		object userInfoParts = UnityScript.Lang.UnityRuntimeServices.Invoke(userInfoString, "Split", new object[] { "|"[0] }, typeof(MonoBehaviour));
		// Part 0 is converted with the UnityScript parseInt builtin and then unboxed to an int.
		this.userId = Boo.Lang.Runtime.RuntimeServices.UnboxInt32(UnityScript.Lang.UnityRuntimeServices.Invoke(typeof(UnityScript.Lang.UnityBuiltins), "parseInt", new object[] { Boo.Lang.Runtime.RuntimeServices.GetSlice(userInfoParts, string.Empty, new object[] { 0 }) }, typeof(MonoBehaviour)));
		object userNamePart = Boo.Lang.Runtime.RuntimeServices.GetSlice(userInfoParts, string.Empty, new object[] { 1 });
		if (!(userNamePart is string)) userNamePart = Boo.Lang.Runtime.RuntimeServices.Coerce(userNamePart, typeof(string));
		this.username = (string) userNamePart;
		object authTokenPart = Boo.Lang.Runtime.RuntimeServices.GetSlice(userInfoParts, string.Empty, new object[] { 2 });
		if (!(authTokenPart is string)) authTokenPart = Boo.Lang.Runtime.RuntimeServices.Coerce(authTokenPart, typeof(string));
		this.gameAuthToken = (string) authTokenPart;
	}
    /// <summary>
    /// Spawns one level from the first iObjects rows of arrObject and reads columns 0 and 1 as grid
    /// x and z and column 3 as a type code. Grid units are scaled by WallPrefab's world scale, and
    /// z is negated when placed. A floor grid is then laid out up to the largest coordinates seen.
    /// Finally the player is held kinematic 100 units above its spot for three frames and then
    /// returned to the same height.
    /// </summary>
    public virtual IEnumerator createObject()
	{
		// MostPosZ is local, but MostPosX is a field. Both start at 0, so without a positive
		// coordinate the floor loops below run zero times.
		int MostPosZ = default(int);
		this.MostPosX = default(int);

		// FindWithTag needs an object tagged "Player" in the scene. Its transform is used for the
		// "PS" row and for the lift at the end.
		this.Player = GameObject.FindWithTag("Player").transform;
		for (int arrX = 0; arrX < this.iObjects; ++arrX)
		{
			// Example: a column 0 value of "3" with lossyScale.x 2.5 gives 7.5, and the int cast
			// truncates it to 7. int.Parse throws on a non-numeric cell, which ends the coroutine.
			this.PosX = ((int) (int.Parse(this.arrObject[arrX, 0]) * this.WallPrefab.lossyScale.x));
			this.PosZ = ((int) (int.Parse(this.arrObject[arrX, 1]) * this.WallPrefab.lossyScale.z));
			this.ObjectType = this.arrObject[arrX, 3];
			// Cleared for every row, so an unrecognised type code spawns nothing instead of
			// repeating the previous row's prefab.
			this.OBJ = null;
			// The type code picks both prefab and height. WS uses wallPosY. E1, E2, E3, G1 and G4
			// use EnemyPosY. PF, PL, PP, IS and IGA use PlayerPosY. PS moves the existing player.
			// Matching is exact and case-sensitive.
			if (RuntimeServices.EqualityOperator(this.ObjectType, "WS"))
			{
				this.PosY = this.wallPosY;
				this.OBJ = this.WallPrefab;
			}
			else
			{
				if (RuntimeServices.EqualityOperator(this.ObjectType, "E1"))
				{
					// The float height is truncated to an int, so an EnemyPosY of 1.8 places
					// objects at 1.
					this.PosY = ((int) this.EnemyPosY);
					this.OBJ = this.Enemy1Prefab;
				}
				else
				{
					if (RuntimeServices.EqualityOperator(this.ObjectType, "E2"))
					{
						this.PosY = ((int) this.EnemyPosY);
						this.OBJ = this.Enemy2Prefab;
					}
					else
					{
						if (RuntimeServices.EqualityOperator(this.ObjectType, "E3"))
						{
							this.PosY = ((int) this.EnemyPosY);
							this.OBJ = this.Enemy3Prefab;
						}
						else
						{
							if (RuntimeServices.EqualityOperator(this.ObjectType, "PF"))
							{
								this.PosY = ((int) this.PlayerPosY);
								this.OBJ = this.PlayerFirePrefab;
							}
							else
							{
								if (RuntimeServices.EqualityOperator(this.ObjectType, "PL"))
								{
									this.PosY = ((int) this.PlayerPosY);
									this.OBJ = this.PlayerLaserPrefab;
								}
								else
								{
									if (RuntimeServices.EqualityOperator(this.ObjectType, "PP"))
									{
										this.PosY = ((int) this.PlayerPosY);
										this.OBJ = this.PlayerPowerPrefab;
									}
									else
									{
										if (RuntimeServices.EqualityOperator(this.ObjectType, "IS"))
										{
											this.PosY = ((int) this.PlayerPosY);
											this.OBJ = this.ItemSpherePrefab;
										}
										else
										{
											if (RuntimeServices.EqualityOperator(this.ObjectType, "IGA"))
											{
												this.PosY = ((int) this.PlayerPosY);
												this.OBJ = this.ItemGunAmmoPrefab;
											}
											else
											{
												if (RuntimeServices.EqualityOperator(this.ObjectType, "G1"))
												{
													this.PosY = ((int) this.EnemyPosY);
													this.OBJ = this.Guard1Prefab;
												}
												else
												{
													if (RuntimeServices.EqualityOperator(this.ObjectType, "G4"))
													{
														this.PosY = ((int) this.EnemyPosY);
														this.OBJ = this.Guard4Prefab;
													}
													else
													{
														// The start marker spawns nothing; it moves the
														// existing Player and zeroes its velocity so motion
														// from before the load does not carry over.
														if (RuntimeServices.EqualityOperator(this.ObjectType, "PS"))
														{
															this.PosY = ((int) this.PlayerPosY);
															this.OBJ = null;
															// Z is negated here as for spawned objects, so the
															// player lands on the same grid layout.
															this.Player.position = new Vector3(this.PosX, this.PosY, -this.PosZ);
															this.Player.rigidbody.velocity = new Vector3(0, 0, 0);
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
			// Only rows whose code matched a prefab reach Instantiate, and all of them use
			// identity rotation.
			if (this.OBJ != null) UnityEngine.Object.Instantiate(this.OBJ, new Vector3(this.PosX, this.PosY, -this.PosZ), Quaternion.identity);
			// The maxima are kept in raw grid units, and the floor loop applies the scale again
			// itself.
			this.MostPosX = Math.Max(this.MostPosX, int.Parse(this.arrObject[arrX, 0]));
			MostPosZ = Math.Max(MostPosZ, int.Parse(this.arrObject[arrX, 1]));
		}
		// Floor cells run from 1 to the maximum in each axis. For example, a max x of 3 and a max
		// z of 2 give six tiles at (1..3, 1..2), and coordinate 0 gets no tile.
		for (int X = 1; X <= this.MostPosX; ++X)
		{
			for (int Z = 1; Z <= MostPosZ; ++Z)
			{
				this.PosX = ((int) (X * this.WallPrefab.lossyScale.x));
				this.PosZ = ((int) (Z * this.WallPrefab.lossyScale.z));
				this.PosY = this.FloorY;
				UnityEngine.Object.Instantiate(this.Floor, new Vector3(this.PosX, this.PosY, -this.PosZ), Quaternion.identity);
			}
		}
		// With isKinematic on, physics does not move the body while its position is shifted up by
		// 100.
		this.Player.rigidbody.isKinematic = true;
		this.Player.position = new Vector3(this.Player.position.x, this.Player.position.y + 100, this.Player.position.z);
		// Each yield null waits one frame, so the player stays raised for three frames before
		// being lowered by the same 100.
		yield return null;
		yield return null;
		yield return null;
		this.Player.position = new Vector3(this.Player.position.x, this.Player.position.y - 100, this.Player.position.z);
		this.Player.rigidbody.isKinematic = false;
	}

    /// <summary>
    /// Allocates the level grid and logs a play through PostPlayed. The timestamp fragment comes
    /// from the local clock with no zero padding; at 2:05:09 it ends
    /// "&amp;Hour=2&amp;Minute=5&amp;Second=9".
    /// </summary>
    public virtual void Start()
	{
		// 3000 rows of 5 strings. A row index of 3000 or more in getLevel throws
		// IndexOutOfRangeException.
		this.arrObject = ((string[,]) Array.CreateInstance(typeof(string), new int[] { 3000, 5} ));
		string timeStamp = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("&Year=", System.DateTime.Now.Year), "&Month="), System.DateTime.Now.Month), "&Day="), System.DateTime.Now.Day), "&Hour="), System.DateTime.Now.Hour), "&Minute="), System.DateTime.Now.Minute), "&Second="), System.DateTime.Now.Second);
		// The timestamp starts with '&' because PostPlayed appends the datetime argument directly
		// after the level value with no separator.
		this.StartCoroutine_Auto(this.PostPlayed("Unregistered", "none", "SolaSim", 1, timeStamp));
	}

    /// <summary>
    /// Posts a score as UserName, GameType, GameName and score. plbVerified goes from 0 to 1 on any
    /// reply without a transport error; the reply body is not inspected. On error it stays 0 and is
    /// never reset.
    /// </summary>
    public virtual IEnumerator postToLeaderBoard(object UserName, object GameType, object GameName, object score)
	{
		this.plbVerified = 0;
		// Late-bound addition lets arguments of any type become text through the Boo runtime, and
		// the result is then coerced to string.
		object query = Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", "UserName=", UserName), "&GameType="), GameType), "&GameName="), GameName), "&score="), score);
		if (!(query is string)) query = Boo.Lang.Runtime.RuntimeServices.Coerce(query, typeof(string));
		this.sToEncrParam = (string) query;
		this.sEncrParam = this.cryptStr(this.sToEncrParam);
		// The whole transformed query, separators included, is escaped as one token after '?'. The
		// server therefore receives no plain name=value pairs and has to reverse cryptStr itself.
		this.pLeaderBoard_url_Full = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(this.pLeaderBoard_url, "?"), WWW.EscapeURL(this.sEncrParam));
		WWW plbResult = new WWW(this.pLeaderBoard_url_Full);
		// Yielding the WWW object suspends the coroutine until the request completes.
		yield return plbResult;
		if (!string.IsNullOrEmpty(plbResult.error))
		{
			MonoBehaviour.print(Boo.Lang.Runtime.RuntimeServices.op_Addition("There was an error posting the high score: ", plbResult.error));
			this.gameObject.guiText.text = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(this.pLeaderBoard_url, "\n"), "There was an error posting the high score: "), plbResult.error);
		}
		else
		{
			this.plbVerified = 1;
			this.gameObject.guiText.text = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(this.pLeaderBoard_url, "\n"), "It workedPostToLeaderBoard!!!! ");
		}
	}

    /// <summary>
    /// Logs a play. While RecID is empty it sends RecID=0 and stores the id returned by the server.
    /// Later calls send that stored id back. The datetime argument is appended with no separator,
    /// so it must begin with '&amp;' as Start's does.
    /// </summary>
    public virtual IEnumerator PostPlayed(object UserName, object GameType, object GameName, object levels, object datetime)
	{
		if (this.RecID == string.Empty)
		{
			// AbsoluteURL carries Application.absoluteURL, the location the player was loaded
			// from.
			object query = Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", "UserName=", UserName), "&GameType="), GameType), "&GameName="), GameName), "&level="), levels), datetime), "&RecID=0"), "&AbsoluteURL="), Application.absoluteURL);
			if (!(query is string)) query = Boo.Lang.Runtime.RuntimeServices.Coerce(query, typeof(string));
			this.sToEncrParam = (string) query;
		}
		else
		{
			object query = Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", "UserName=", UserName), "&GameType="), GameType), "&GameName="), GameName), "&level="), levels), datetime), "&RecID="), this.RecID), "&AbsoluteURL="), Application.absoluteURL);
			if (!(query is string)) query = Boo.Lang.Runtime.RuntimeServices.Coerce(query, typeof(string));
			this.sToEncrParam = (string) query;
		}
		this.sEncrParam = this.cryptStr(this.sToEncrParam);
		this.PostPlayed_url_Full = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(this.PostPlayed_url, "?"), WWW.EscapeURL(this.sEncrParam));
		WWW ppResult = new WWW(this.PostPlayed_url_Full);
		yield return ppResult;
		// After a transport error RecID stays empty, so the next call sends RecID=0 again.
		if (!string.IsNullOrEmpty(ppResult.error))
		{
			MonoBehaviour.print(Boo.Lang.Runtime.RuntimeServices.op_Addition("There was an error posting the high score: ", ppResult.error));
			this.gameObject.guiText.text = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(this.PostPlayed_url_Full, "\n"), "There was an error posting the high score: "), ppResult.error);
		}
		else
		{
			if (string.IsNullOrEmpty(this.RecID))
			{
				// Unlike the replies in getLevel and CountLevel, this reply is read as plain text
				// without passing through cryptStr.
				this.sDecr = ppResult.text;
				// The id is the text after the first colon; for example, "OK:1234" gives RecID
				// "1234". A reply with no colon leaves a one-element array, so index 1 throws and
				// the coroutine ends.
				string[] arrRecID = this.sDecr.Split(new char[] { ":"[0] });
				this.RecID = arrRecID[1];
			}
			this.gameObject.guiText.text = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(this.PostPlayed_url_Full, "\n"), "It worked!!!! ");
		}
	}

    /// <summary>
    /// Converts the string to ASCII bytes, XORs each byte with 5, and converts back. For example,
    /// 'A' (0x41) becomes 'D' (0x44). XOR with the same key undoes itself, so this one method both
    /// encodes outgoing queries and decodes the replies in getLevel and CountLevel. Characters
    /// outside ASCII become '?' before the XOR, so they do not survive a round trip.
    /// </summary>
    public virtual string cryptStr(string to_enc)
	{
		int origKey = 5;
		byte[] ba = System.Text.Encoding.ASCII.GetBytes(to_enc);
		string to_enc_result = default(string);
		// The outer loop runs once with j = 0, so the key is always origKey, 5.
		for (int j = 0; j < 1; ++j)
		{
			// Uses the shared field i as its counter. No loop here yields, so another coroutine
			// cannot change i mid-loop.
			this.i = 0;
			for (; this.i < ba.Length; ++this.i)
			{
				ba[this.i] = GameServerClient.Xor(((byte) (origKey + j)), ba[this.i]);
			}
			to_enc_result = System.Text.Encoding.ASCII.GetString(ba);
			to_enc = to_enc_result;
		}
		return to_enc_result;
	}

    /// <summary>
    /// (a | b) &amp; ~(a &amp; b) keeps the bits set in exactly one operand, which is bitwise XOR.
    /// For 5 and 0x41: OR is 0x45, AND is 0x01, and the result is 0x44. The ~ works on an int, and
    /// the byte cast keeps the low 8 bits.
    /// </summary>
    public static byte Xor(byte a, byte b)
	{
		return ((byte) ((a | b) & ~(a & b)));
	}

    /// <summary>
    /// Checks a user name and password. iLogginVerified becomes 1 when the reply contains
    /// "Credentials are confirmed.", 3 when it contains "couldn't connect to host.", and 2 for any
    /// other reply or a transport error.
    /// </summary>
    public virtual IEnumerator CheckCredentials(object UserName, object Password)
	{
		this.iLogginVerified = 0;
		object query = Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", "UserName=", UserName), "&password="), Password);
		if (!(query is string)) query = Boo.Lang.Runtime.RuntimeServices.Coerce(query, typeof(string));
		this.sToEncrParam = (string) query;
		this.sEncrParam = this.cryptStr(this.sToEncrParam);
		this.CheckCredentials_url_Full = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(this.CheckCredentials_url, "?"), WWW.EscapeURL(this.sEncrParam));
		WWW LogResult = new WWW(this.CheckCredentials_url_Full);
		yield return LogResult;
		if (string.IsNullOrEmpty(LogResult.error))
		{
			this.sDecr = LogResult.text;
			// The substring checks run in order, so a reply containing both phrases gets code 1.
			if (this.sDecr.Contains("Credentials are confirmed."))
			{
				this.iLogginVerified = 1;
				this.gameObject.guiText.text = Boo.Lang.Runtime.RuntimeServices.op_Addition("Credentials confirmed: \n", this.sDecr);
			}
			else
			{
				if (LogResult.text.Contains("couldn't connect to host."))
				{
					this.iLogginVerified = 3;
					this.gameObject.guiText.text = Boo.Lang.Runtime.RuntimeServices.op_Addition("Credentials are not confirmed: \n", this.sDecr);
				}
				else
				{
					this.iLogginVerified = 2;
					this.gameObject.guiText.text = Boo.Lang.Runtime.RuntimeServices.op_Addition("Credentials are not confirmed: \n", this.sDecr);
				}
			}
		}
		else
		{
			this.iLogginVerified = 2;
			this.gameObject.guiText.text = Boo.Lang.Runtime.RuntimeServices.op_Addition("Credentials not confirmed: \n", LogResult.error);
		}
		// The result code stays visible for one frame and is then reset to 0, so the next poll
		// sees the idle state.
		yield return null;
		this.iLogginVerified = 0;
	}

    /// <summary>
    /// Registers a user. iRegVerified codes are 1 added, 2 add failed or transport error, 3 user
    /// exists, 4 email problem, and 5 any other reply. The phrases are tested in that order, and
    /// the first match wins.
    /// </summary>
    public virtual IEnumerator Register(object UserName, object password, object emailAddress)
	{
		this.iRegVerified = 0;
		object query = Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", "UserName=", UserName), "&password="), password), "&emailAddress="), emailAddress), "&AbsoluteURL="), Application.absoluteURL);
		if (!(query is string)) query = Boo.Lang.Runtime.RuntimeServices.Coerce(query, typeof(string));
		this.sToEncrParam = (string) query;
		this.sEncrParam = this.cryptStr(this.sToEncrParam);
		this.Regestration_url_Full = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(this.Regestration_url, "?"), WWW.EscapeURL(this.sEncrParam));
		WWW RegResult = new WWW(this.Regestration_url_Full);
		yield return RegResult;
		if (string.IsNullOrEmpty(RegResult.error))
		{
			this.sDecr = RegResult.text;
			if (this.sDecr.Contains("New user added."))
			{
				this.iRegVerified = 1;
				this.gameObject.guiText.text = Boo.Lang.Runtime.RuntimeServices.op_Addition("New user added: \n", this.sDecr);
			}
			else
			{
				if (this.sDecr.Contains("New user failed to add!"))
				{
					this.iRegVerified = 2;
					this.gameObject.guiText.text = Boo.Lang.Runtime.RuntimeServices.op_Addition("Regetration did not work: \n", this.sDecr);
				}
				else
				{
					if (this.sDecr.Contains("User exists allready!"))
					{
						this.iRegVerified = 3;
						this.gameObject.guiText.text = Boo.Lang.Runtime.RuntimeServices.op_Addition("User exists allready!: \n", this.sDecr);
					}
					else
					{
						if (this.sDecr.Contains("Email Address error!"))
						{
							this.iRegVerified = 4;
							this.gameObject.guiText.text = Boo.Lang.Runtime.RuntimeServices.op_Addition("There was a problem finding your email address !: \n", this.sDecr);
						}
						else
						{
							this.iRegVerified = 5;
							this.gameObject.guiText.text = Boo.Lang.Runtime.RuntimeServices.op_Addition("Other!: \n", this.sDecr);
						}
					}
				}
			}
		}
		else
		{
			this.iRegVerified = 2;
			this.gameObject.guiText.text = Boo.Lang.Runtime.RuntimeServices.op_Addition("Registration failed: \n", RegResult.error);
		}
		// As with the other account calls, the code is cleared after one frame.
		yield return null;
		this.iRegVerified = 0;
	}

    /// <summary>
    /// Sends both the old and new user name and password plus the email address.
    /// iUpdateCredVerified is 1 only when the reply contains "User updated."; otherwise, including
    /// on transport error, it is 2, and it is reset to 0 one frame later.
    /// </summary>
    public virtual IEnumerator UpdateCredentials(object oldUserName, object UserName, object oldPassword, object password, object emailAddress)
	{
		this.iUpdateCredVerified = 0;
		object query = Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", "oldusername=", oldUserName), "&UserName="), UserName), "&password="), password), "&oldpassword="), oldPassword), "&emailAddress="), emailAddress);
		if (!(query is string)) query = Boo.Lang.Runtime.RuntimeServices.Coerce(query, typeof(string));
		this.sToEncrParam = (string) query;
		this.sEncrParam = this.cryptStr(this.sToEncrParam);
		this.UpdateCred_url_Full = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(this.UpdateCred_url, "?"), WWW.EscapeURL(this.sEncrParam));
		WWW UpdateCredResult = new WWW(this.UpdateCred_url_Full);
		yield return UpdateCredResult;
		if (string.IsNullOrEmpty(UpdateCredResult.error))
		{
			this.sDecr = UpdateCredResult.text;
			if (this.sDecr.Contains("User updated."))
			{
				this.iUpdateCredVerified = 1;
				this.gameObject.guiText.text = Boo.Lang.Runtime.RuntimeServices.op_Addition("Update succeful: \n", this.sDecr);
			}
			else
			{
				this.iUpdateCredVerified = 2;
				this.gameObject.guiText.text = Boo.Lang.Runtime.RuntimeServices.op_Addition("Update Failed: \n", this.sDecr);
			}
		}
		else
		{
			this.iUpdateCredVerified = 2;
			this.gameObject.guiText.text = Boo.Lang.Runtime.RuntimeServices.op_Addition("Update Failed: \n", UpdateCredResult.error);
		}
		yield return null;
		this.iUpdateCredVerified = 0;
	}

    /// <summary>
    /// Requests a profile reminder by email address. ifpVerified is 1 when the reply contains
    /// "Profile detail emailed" and 2 otherwise, and it is reset after one frame.
    /// </summary>
    public virtual IEnumerator ForgotPassword(object emailAddress)
	{
		this.ifpVerified = 0;
		object query = Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", "emailAddress=", emailAddress);
		if (!(query is string)) query = Boo.Lang.Runtime.RuntimeServices.Coerce(query, typeof(string));
		this.sToEncrParam = (string) query;
		this.sEncrParam = this.cryptStr(this.sToEncrParam);
		this.ForgotPassword_url_Full = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(this.ForgotPassword_url, "?"), WWW.EscapeURL(this.sEncrParam));
		WWW fpResult = new WWW(this.ForgotPassword_url_Full);
		yield return fpResult;
		if (string.IsNullOrEmpty(fpResult.error))
		{
			this.sDecr = fpResult.text;
			if (fpResult.text.Contains("Profile detail emailed"))
			{
				this.ifpVerified = 1;
				this.gameObject.guiText.text = Boo.Lang.Runtime.RuntimeServices.op_Addition("Sent: \n", this.sDecr);
			}
			else
			{
				this.ifpVerified = 2;
				this.gameObject.guiText.text = Boo.Lang.Runtime.RuntimeServices.op_Addition("Update Failed: \n", this.sDecr);
			}
		}
		else
		{
			this.ifpVerified = 2;
			this.gameObject.guiText.text = Boo.Lang.Runtime.RuntimeServices.op_Addition("Update Failed: \n", fpResult.error);
		}
		yield return null;
		this.ifpVerified = 0;
	}

    /// <summary>
    /// Fetches a leaderboard whose reply pieces, split on '|', each hold "name,score". The last
    /// piece is skipped, so "Ann,50|Bob,40|" gives names "Ann\nBob\n", scores "50\n40\n" and ranks
    /// "1\n2\n". glbVerified becomes 1 or 2 and is not reset.
    /// </summary>
    public virtual IEnumerator getLeaderBoard(object GameType, object GameName, object playerName)
	{
		this.glbVerified = 0;
		object query = Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", "GameType=", GameType), "&GameName="), GameName), "&UserName="), playerName);
		if (!(query is string)) query = Boo.Lang.Runtime.RuntimeServices.Coerce(query, typeof(string));
		this.sToEncrParam = (string) query;
		this.sEncrParam = this.cryptStr(this.sToEncrParam);
		this.gLeaderBoard_url_Full = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(this.gLeaderBoard_url, "?"), WWW.EscapeURL(this.sEncrParam));
		WWW glbResult = new WWW(this.gLeaderBoard_url_Full);
		yield return glbResult;
		if (!string.IsNullOrEmpty(glbResult.error))
		{
			this.glbVerified = 2;
			this.gameObject.guiText.text = Boo.Lang.Runtime.RuntimeServices.op_Addition("Update Failed: \n", glbResult.error);
		}
		else
		{
			this.sDecr = glbResult.text;
			string[] arrLeaderboard = this.sDecr.Split(new char[] { "|"[0] });
			string[] arrScore = {};
			this.sName = string.Empty;
			this.sScore = string.Empty;
			this.sRankNumber = string.Empty;
			// Counts every piece, including the final skipped one.
			this.iLeaderBoard = UnityScript.Lang.Extensions.get_length(arrLeaderboard);
			this.i = 0;
			for (; this.i < UnityScript.Lang.Extensions.get_length(arrLeaderboard) - 1; ++this.i)
			{
				// A piece with no comma leaves a one-element array, so arrScore[1] throws and the
				// coroutine ends before glbVerified is set.
				arrScore = arrLeaderboard[this.i].Split(new char[] { ","[0] });
				this.sName = Boo.Lang.Runtime.RuntimeServices.op_Addition(this.sName, Boo.Lang.Runtime.RuntimeServices.op_Addition(arrScore[0], "\n"));
				this.sScore = Boo.Lang.Runtime.RuntimeServices.op_Addition(this.sScore, Boo.Lang.Runtime.RuntimeServices.op_Addition(arrScore[1], "\n"));
				// Ranks are positions in the reply, starting at 1. The runtime addition turns the
				// int into text.
				this.sRankNumber = Boo.Lang.Runtime.RuntimeServices.op_Addition(this.sRankNumber, Boo.Lang.Runtime.RuntimeServices.op_Addition(this.i + 1, "\n"));
			}
			// The three columns are joined one after another, all names first, not placed side by
			// side.
			this.gameObject.guiText.text = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(this.sName, this.sScore), this.sRankNumber);
			this.glbVerified = 1;
		}
	}

    /// <summary>
    /// Loads one level. It replaces arrObject with a fresh grid, sends a query with its parameters
    /// to Query_url, decodes the reply with cryptStr, and splits it into rows on '|' and fields on
    /// ','. Rows are stored until one starts with "^" or has fewer than 5 fields. It then sets
    /// iObjects and starts createObject. On a transport error nothing is spawned and iObjects keeps
    /// its old value.
    /// </summary>
    public virtual IEnumerator getLevel(object GameName, object GameType, object LevelName)
	{
		this.arrObject = ((string[,]) Array.CreateInstance(typeof(string), new int[] { 3000, 5} ));
		// The @ names in the query text match the GameName, GameType and LevelName parameters
		// appended after it, all inside one transformed string.
		object query = Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", "Query=Select x,y,z,ot,tn from vLevel where gamename = @GameName and Gametype = @GameType and ln = @LevelName and rTrim(ot) > ''&GameName=", GameName), "&GameType="), GameType), "&LevelName="), LevelName);
		if (!(query is string)) query = Boo.Lang.Runtime.RuntimeServices.Coerce(query, typeof(string));
		this.sToEncrParam = (string) query;
		this.sEncrParam = this.cryptStr(this.sToEncrParam);
		this.Query_url_Full = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(this.Query_url, "?"), WWW.EscapeURL(this.sEncrParam));
		WWW glResult = new WWW(this.Query_url_Full);
		yield return glResult;
		if (!string.IsNullOrEmpty(glResult.error))
		{
			this.gameObject.guiText.text = Boo.Lang.Runtime.RuntimeServices.op_Addition("Update Failed: \n", glResult.error);
		}
		else
		{
			// The reply is in the same XOR form as the request, so cryptStr restores it.
			this.sDecr = this.cryptStr(glResult.text);
			string[] arrLevel = this.sDecr.Split(new char[] { "|"[0] });
			int i = 0;
			bool bOK = true;
			while (bOK && i < arrLevel.Length)
			{
				string[] arrLevelSplit = arrLevel[i].Split(new char[] { ","[0] });
				// For example, "1,2,0,WS,a|3,2,0,E1,b|^" stores two rows. A trailing empty piece
				// after a final '|' has only one field and also stops the loop.
				if (arrLevelSplit[0] == "^" || arrLevelSplit.Length < 5)
				{
					bOK = false;
					break;
				}
				this.arrObject[i, 0] = Boo.Lang.Runtime.RuntimeServices.op_Addition(this.arrObject[i, 0], arrLevelSplit[0]);
				this.arrObject[i, 1] = Boo.Lang.Runtime.RuntimeServices.op_Addition(this.arrObject[i, 1], arrLevelSplit[1]);
				this.arrObject[i, 2] = Boo.Lang.Runtime.RuntimeServices.op_Addition(this.arrObject[i, 2], arrLevelSplit[2]);
				this.arrObject[i, 3] = Boo.Lang.Runtime.RuntimeServices.op_Addition(this.arrObject[i, 3], arrLevelSplit[3]);
				this.arrObject[i, 4] = Boo.Lang.Runtime.RuntimeServices.op_Addition(this.arrObject[i, 4], arrLevelSplit[4]);
				i += 1;
			}
			// createObject reads only this many rows.
			this.iObjects = i;
			// createObject runs as its own coroutine, and getLevel ends without waiting for the
			// spawning to finish.
			this.StartCoroutine_Auto(this.createObject());
		}
	}

    /// <summary>
    /// Counts the distinct levels for a game. It also replaces arrObject with an empty grid,
    /// discarding any loaded level rows. iNumberOfLevels keeps its previous value until the request
    /// finishes, then gets the parsed count or -1 on a transport error.
    /// </summary>
    public virtual IEnumerator CountLevel(object GameName, object GameType)
	{
		this.arrObject = ((string[,]) Array.CreateInstance(typeof(string), new int[] { 3000, 5} ));
		// The $GameName and $GameType tokens in this template are replaced by plain string
		// substitution below.
		this.sToEncrParam = "Query=SELECT  count(distinct ln) FROM [DB_5147_gaming].[dbo].[vLevel] where GameName = @GameName and  GameType = @GameType&GameName=$GameName&GameType=$GameType";
		object gameName = GameName;
		if (!(gameName is string)) gameName = Boo.Lang.Runtime.RuntimeServices.Coerce(gameName, typeof(string));
		this.sToEncrParam = this.sToEncrParam.Replace("$GameName", (string) gameName);
		object gameType = GameType;
		if (!(gameType is string)) gameType = Boo.Lang.Runtime.RuntimeServices.Coerce(gameType, typeof(string));
		this.sToEncrParam = this.sToEncrParam.Replace("$GameType", (string) gameType);
		this.sEncrParam = this.cryptStr(this.sToEncrParam);
		this.Query_url_Full = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(this.Query_url, "?"), WWW.EscapeURL(this.sEncrParam));
		WWW clResult = new WWW(this.Query_url_Full);
		yield return clResult;
		int retval = 0;
		if (!string.IsNullOrEmpty(clResult.error))
		{
			this.gameObject.guiText.text = Boo.Lang.Runtime.RuntimeServices.op_Addition("Update Failed: \n", clResult.error);
			retval = -1;
		}
		else
		{
			this.sDecr = this.cryptStr(clResult.text);
			string[] arrLevels = this.sDecr.Split(new char[] { "|"[0] });
			// Only the first '|' piece is parsed. A non-numeric value throws, which ends the
			// coroutine and leaves the old count in place.
			retval = int.Parse(arrLevels[0]);
		}
		this.iNumberOfLevels = retval;
	}

    /// <summary>
    /// A plain GET with no query and no cryptStr step. It shows the error and URL on failure, or
    /// "Working" on success.
    /// </summary>
    public virtual IEnumerator SkipCount()
	{
		WWW Result = new WWW("http://www.studio.example/kinetxsphere/googleanalytics/skiplogin.htm");
		yield return Result;
		if (!string.IsNullOrEmpty(Result.error))
		{
			this.gameObject.guiText.text = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("Skip Not Working: \n", Result.error), "\n"), Result.url);
		}
		else
		{
			this.gameObject.guiText.text = "Working";
		}
	}

    /// <summary>
    /// Runs script in the hosting page. Only when kongregateUnitySupport is defined does it call
    /// initAPI with the object name 'MyUnityObject' and the callback name 'OnKongregateAPILoaded'.
    /// </summary>
    public virtual void Main()
	{
		Application.ExternalEval(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("if(typeof(kongregateUnitySupport) != 'undefined'){", " kongregateUnitySupport.initAPI('MyUnityObject', 'OnKongregateAPILoaded');"), "};"));
	}

 public int ArrA = default(int);

 public int ArrB = default(int);

 /// <summary>
 /// Each *_url_Full field holds the last full request URL built by its coroutine and is overwritten
 /// on every call.
 /// </summary>
 string CheckCredentials_url_Full = string.Empty;

 /// <summary>
 /// Each public *_url field is a base endpoint, and the matching coroutine appends '?' and the
 /// escaped query. They stay empty until assigned in the Inspector or by code.
 /// </summary>
 public string CheckCredentials_url = string.Empty;

 string Regestration_url_Full = string.Empty;

 public string Regestration_url = string.Empty;

 string UpdateCred_url_Full = string.Empty;

 public string UpdateCred_url = string.Empty;

 string ForgotPassword_url_Full = string.Empty;

 public string ForgotPassword_url = string.Empty;

 string PostPlayed_url_Full = string.Empty;

 public string PostPlayed_url = string.Empty;

 string gLeaderBoard_url_Full = string.Empty;

 public string gLeaderBoard_url = string.Empty;

 string pLeaderBoard_url_Full = string.Empty;

 public string pLeaderBoard_url = string.Empty;

 /// <summary>
 /// Shared by getLevel and CountLevel, so it holds whichever of the two built its URL last.
 /// </summary>
 public string Query_url_Full = string.Empty;

 public string Query_url = string.Empty;

 /// <summary>
 /// 0 means idle or pending, 1 confirmed, 2 rejected or transport error, 3 a reply mentioning a
 /// host connection failure.
 /// </summary>
 int iLogginVerified = default(int);

 /// <summary>
 /// Codes 0 to 5 as described in Register, reset to 0 one frame after the result.
 /// </summary>
 int iRegVerified = default(int);

 int iUpdateCredVerified = default(int);

 int ifpVerified = default(int);

 /// <summary>
 /// 0 while pending, 1 after a parsed reply, 2 on a transport error. It is not reset afterwards.
 /// </summary>
 int glbVerified = default(int);

 /// <summary>
 /// 0 while pending or after a failure, 1 after a reply without a transport error.
 /// </summary>
 int plbVerified = default(int);

 string domain = string.Empty;

 string sLeaderBoard = string.Empty;

 /// <summary>
 /// The last level count from CountLevel, or -1 after a transport error.
 /// </summary>
 public int iNumberOfLevels = default(int);

 string sName = string.Empty;

 string sScore = string.Empty;

 string DateTime = string.Empty;

 bool isDone = default(bool);

 string sRankNumber = string.Empty;

 /// <summary>
 /// Loop counter shared by cryptStr and getLeaderBoard. Each resets it before its loop.
 /// </summary>
 int i = default(int);

 int iLeaderBoard = default(int);

 /// <summary>
 /// Empty until the first successful PostPlayed reply, and then sent back on every later PostPlayed
 /// call.
 /// </summary>
 string RecID = string.Empty;

 /// <summary>
 /// The latest plain query built by any request coroutine, before cryptStr.
 /// </summary>
 string sToEncrParam = string.Empty;

 string sEncrParam = string.Empty;

 /// <summary>
 /// The latest reply text. It is decoded through cryptStr only in getLevel and CountLevel.
 /// </summary>
 public string sDecr = string.Empty;

 /// <summary>
 /// Rows of 5 strings filled by getLevel. createObject reads columns 0 and 1 as grid x and z and
 /// column 3 as the type code.
 /// </summary>
 public string[,] arrObject = default(string[,]);

 /// <summary>
 /// The number of valid rows in arrObject, set by getLevel.
 /// </summary>
 public int iObjects = default(int);

 /// <summary>
 /// Besides being spawned for "WS" rows, its lossyScale sets the grid spacing for every object and
 /// floor tile.
 /// </summary>
 public Transform WallPrefab = default(Transform);

 public Transform Enemy1Prefab = default(Transform);

 public Transform Enemy2Prefab = default(Transform);

 public Transform Enemy3Prefab = default(Transform);

 public Transform PlayerFirePrefab = default(Transform);

 public Transform PlayerLaserPrefab = default(Transform);

 public Transform PlayerPowerPrefab = default(Transform);

 public Transform ItemSpherePrefab = default(Transform);

 public Transform Guard1Prefab = default(Transform);

 public Transform Guard4Prefab = default(Transform);

 public Transform ItemGunAmmoPrefab = default(Transform);

 public Transform Floor = default(Transform);

 public int FloorY = default(int);

 public int wallPosY = default(int);

 /// <summary>
 /// PlayerPosY and EnemyPosY are truncated to int when used, while FloorY and wallPosY are already
 /// ints.
 /// </summary>
 public float PlayerPosY = default(float);

 public float EnemyPosY = default(float);

 /// <summary>
 /// PosX, PosY and PosZ are per-row scratch values that createObject rewrites for each row and
 /// floor tile.
 /// </summary>
 int PosX = default(int);

 int PosY = default(int);

 int PosZ = default(int);

 public Transform Player = default(Transform);

 int MostPosX = default(int);

 int MostPosY = default(int);

 /// <summary>
 /// Compared with the runtime EqualityOperator against the type codes in createObject.
 /// </summary>
 public object ObjectType = default(object);

 /// <summary>
 /// The prefab chosen for the current row, or null when the row spawns nothing.
 /// </summary>
 public Transform OBJ = default(Transform);

 /// <summary>
 /// Set to true only by OnKongregateAPILoaded.
 /// </summary>
 public bool isKongregate = false;

 public int userId = 0;

 /// <summary>
 /// Stays "Guest" until OnKongregateAPILoaded stores the name from the page.
 /// </summary>
 public string username = "Guest";

 public string gameAuthToken = string.Empty;
}
