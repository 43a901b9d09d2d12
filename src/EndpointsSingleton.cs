/*
 * Builds the server endpoint URLs and runs the two network coroutines that load and save progress.
 * Both follow the same pattern. They post a form with the stored bearer token and treat an empty
 * body as no reply. On a success status they store the bearer sent back, because the next request
 * must carry that token. On a token_blacklisted or token_expired error they log in again with the
 * stored email and password, then resend the same body once; other outcomes post a localized
 * message to the given notification object. Callers start them with StartCoroutine.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class EndpointsSingleton : Singleton<EndpointsSingleton> {

	protected EndpointsSingleton() {} // guarantee this will be always a singleton only - can't use the constructor!

	/// <summary>
	/// Read once when the instance is created; when the environment variable is set it replaces the
	/// default. Every endpoint method only appends a path to this value, so it must end with a
	/// slash.
	/// </summary>
	private string URL = System.Environment.GetEnvironmentVariable("ENDPOINTS_URL") ?? "http://game-server.example/api/";

	/// <summary>
	/// Each of these methods returns a new URL string and changes no state.
	/// </summary>
	public string ping() {
		return URL + "ping";
	}

	public string login() {
		return URL + "authenticate";
	}

	public string getUser() {
		return URL + "user";
	}

	public string updateProgress() {
		return URL + "progress";
	}

	public string updateProgressCustom() {
		return URL + "progressCustom";
	}

	public string customProgress() {
		return URL + "get_progress_custom";
	}

	public string getCustomScenarios() {
		return URL + "customScenarios";
	}
	
	/// <summary>
	/// Fetches the four scores of the current custom scenario and shows the badge for the highest
	/// one. DataSingleton's id and bearer and EscenariosSingleton.idEscenarioCustom must be set
	/// before it starts.
	/// </summary>
	public IEnumerator getProgresoCustom(GameObject notificaciones, GameObject insigniaConseguidaPanel) {
		// Filled by whichever success branch runs, and at most one can run per call, so it holds
		// exactly four values when Max is taken.
		List<int> progresos = new List<int>();
		WWWForm form = new WWWForm();
		Dictionary<string, string> headers = new Dictionary<string, string>();
    	headers.Add("Authorization", "Bearer " + Singleton<DataSingleton>.Instance.bearer);
		form.AddField("user_id", Singleton<DataSingleton>.Instance.id);
		form.AddField("custom_scenario_id", Singleton<EscenariosSingleton>.Instance.idEscenarioCustom);
		// Encoded once so the retry after a new login sends an identical body.
		byte[] rawData = form.data;
		var request = new WWW(customProgress(), rawData, headers);
		// Suspends the coroutine until the request finishes.
		yield return request;
		// An empty body covers both no reply and a failed connection, and both end in the
		// server-not-responding message.
		if (request.text != string.Empty) {
			var response = SimpleJSON.JSON.Parse(request.text);
			// A status other than success or error falls through with no notification and no state
			// change.
			switch (response["response_status"].Value) {
				case "success":
					// The server sends a new token with each success; keeping the old one would
					// make the next call fail.
					Singleton<DataSingleton>.Instance.bearer = response["bearer"].Value;
					var progressCustom = response["progress_custom_scenario"].AsObject;
					Singleton<DataSingleton>.Instance.progresoEscenarioCustomE = progressCustom["e"].AsInt;
					Singleton<DataSingleton>.Instance.progresoEscenarioCustomL = progressCustom["l"].AsInt;
					Singleton<DataSingleton>.Instance.progresoEscenarioCustomD = progressCustom["d"].AsInt;
					Singleton<DataSingleton>.Instance.progresoEscenarioCustomP = progressCustom["p"].AsInt;
					progresos.Add(Singleton<DataSingleton>.Instance.progresoEscenarioCustomE);
					progresos.Add(Singleton<DataSingleton>.Instance.progresoEscenarioCustomL);
					progresos.Add(Singleton<DataSingleton>.Instance.progresoEscenarioCustomD);
					progresos.Add(Singleton<DataSingleton>.Instance.progresoEscenarioCustomP);
					// Example: e=2, l=0, d=4, p=1 gives 4, so Badge child "0" is hidden, child "4"
					// is shown, and the name reads intergaláctico.
					int progreso = progresos.Max();
					// A best score of 0 leaves the panel unchanged, with the "0" badge child still
					// active.
					if (progreso > 0) {
						insigniaConseguidaPanel.transform.Find("Panel").Find("Badge").Find("0").gameObject.SetActive(false);
						// The badge child is looked up by the score's text, so Badge needs a child
						// named for each score the server can return.
						insigniaConseguidaPanel.transform.Find("Panel").Find("Badge").Find(progreso.ToString()).gameObject.SetActive(true);
						// Only the scores 1 to 5 have a name; any other positive score switches
						// the badge but keeps the previous name text.
						switch (progreso) {
							case 5:
								insigniaConseguidaPanel.transform.Find("Panel").Find("Nombre Insignia").GetComponent<UnityEngine.UI.Text>().text = "Insignia de programador legendario";
								break;
							case 4:
								insigniaConseguidaPanel.transform.Find("Panel").Find("Nombre Insignia").GetComponent<UnityEngine.UI.Text>().text = "Insignia de programador intergaláctico";
								break;
							case 3:
								insigniaConseguidaPanel.transform.Find("Panel").Find("Nombre Insignia").GetComponent<UnityEngine.UI.Text>().text = "Insignia de programador avanzado";
								break;
							case 2:
								insigniaConseguidaPanel.transform.Find("Panel").Find("Nombre Insignia").GetComponent<UnityEngine.UI.Text>().text = "Insignia de programador intermedio";
								break;
							case 1:
								insigniaConseguidaPanel.transform.Find("Panel").Find("Nombre Insignia").GetComponent<UnityEngine.UI.Text>().text = "Insignia de programador principiante";
								break;
						}
					}
					break;
				case "error":
					switch (response["error_description"].Value) {
						// Both token errors take the same path: one login, then one retry.
						case "token_blacklisted":
						case "token_expired":
							WWWForm formLogin = new WWWForm();
							formLogin.AddField("email", Singleton<DataSingleton>.Instance.usuario);
							formLogin.AddField("password", Singleton<DataSingleton>.Instance.contraseña);
							// The login posts plain form fields with no Authorization header,
							// since the token is what is being renewed.
							var requestLogin = new WWW(Singleton<EndpointsSingleton>.Instance.login(), formLogin);
							yield return requestLogin;
							// An empty login reply is also reported as the server not responding.
							if (requestLogin.text != string.Empty) {
								var responseLogin = SimpleJSON.JSON.Parse(requestLogin.text);
								switch (responseLogin["response_status"].Value) {
									case "success":
										Singleton<DataSingleton>.Instance.bearer = responseLogin["bearer"].Value;

										Dictionary<string, string> headersReintento = new Dictionary<string, string>();
    									headersReintento.Add("Authorization", "Bearer " + Singleton<DataSingleton>.Instance.bearer);

										// Same URL and body as the first try; only the header
										// carries the new token. A token error at this point is
										// not retried again.
										var requestReintento = new WWW(customProgress(), rawData, headersReintento);
										yield return requestReintento;
										if (requestReintento.text != string.Empty) {
											var responseReintento = SimpleJSON.JSON.Parse(requestReintento.text);
											switch (responseReintento["response_status"].Value) {
												case "success":
													Singleton<DataSingleton>.Instance.bearer = responseReintento["bearer"].Value;
													var progressCustomR = responseReintento["progress_custom_scenario"].AsObject;
													Singleton<DataSingleton>.Instance.progresoEscenarioCustomE = progressCustomR["e"].AsInt;
													Singleton<DataSingleton>.Instance.progresoEscenarioCustomL = progressCustomR["l"].AsInt;
													Singleton<DataSingleton>.Instance.progresoEscenarioCustomD = progressCustomR["d"].AsInt;
													Singleton<DataSingleton>.Instance.progresoEscenarioCustomP = progressCustomR["p"].AsInt;
													progresos.Add(Singleton<DataSingleton>.Instance.progresoEscenarioCustomE);
													progresos.Add(Singleton<DataSingleton>.Instance.progresoEscenarioCustomL);
													progresos.Add(Singleton<DataSingleton>.Instance.progresoEscenarioCustomD);
													progresos.Add(Singleton<DataSingleton>.Instance.progresoEscenarioCustomP);
													// progresos is still empty here because the first
													// success branch did not run, so Max again sees
													// exactly four values.
													progreso = progresos.Max();
													if (progreso > 0) {
														insigniaConseguidaPanel.transform.Find("Panel").Find("Badge").Find("0").gameObject.SetActive(false);
														insigniaConseguidaPanel.transform.Find("Panel").Find("Badge").Find(progreso.ToString()).gameObject.SetActive(true);
														switch (progreso) {
															case 5:
																insigniaConseguidaPanel.transform.Find("Panel").Find("Nombre Insignia").GetComponent<UnityEngine.UI.Text>().text = "Insignia de programador legendario";
																break;
															case 4:
																insigniaConseguidaPanel.transform.Find("Panel").Find("Nombre Insignia").GetComponent<UnityEngine.UI.Text>().text = "Insignia de programador intergaláctico";
																break;
															case 3:
																insigniaConseguidaPanel.transform.Find("Panel").Find("Nombre Insignia").GetComponent<UnityEngine.UI.Text>().text = "Insignia de programador avanzado";
																break;
															case 2:
																insigniaConseguidaPanel.transform.Find("Panel").Find("Nombre Insignia").GetComponent<UnityEngine.UI.Text>().text = "Insignia de programador intermedio";
																break;
															case 1:
																insigniaConseguidaPanel.transform.Find("Panel").Find("Nombre Insignia").GetComponent<UnityEngine.UI.Text>().text = "Insignia de programador principiante";
																break;
														}
													}
													break;
												// Any non-success status on the retry, including
												// another token error, ends with the load-error
												// message.
												default:
													notificaciones.GetComponent<Notificaciones>().notificar(Singleton<I18n>.Instance.getString("NOTIFICACION_ERROR_OBTENER_PROGRESO"));
													break;
											}
										} else {
											notificaciones.GetComponent<Notificaciones>().notificar(Singleton<I18n>.Instance.getString("NOTIFICACION_SERVIDOR_NO_RESPONDE"));
										}
										break;
									default:
										notificaciones.GetComponent<Notificaciones>().notificar(Singleton<I18n>.Instance.getString("NOTIFICACION_ERROR_OBTENER_PROGRESO"));
										break;
								}
							} else {
								notificaciones.GetComponent<Notificaciones>().notificar(Singleton<I18n>.Instance.getString("NOTIFICACION_SERVIDOR_NO_RESPONDE"));
							}
							break;
						// Errors other than the two token cases are reported without a retry.
						default:
							notificaciones.GetComponent<Notificaciones>().notificar(Singleton<I18n>.Instance.getString("NOTIFICACION_ERROR_OBTENER_PROGRESO"));
							break;
					}
					break;
			}
		} else {
			notificaciones.GetComponent<Notificaciones>().notificar(Singleton<I18n>.Instance.getString("NOTIFICACION_SERVIDOR_NO_RESPONDE"));
		}
    }

	/// <summary>
	/// Saves progress for the current scenario through the regular or the custom endpoint and
	/// notifies on success. The retry after a new login reuses the same endpoint and body.
	/// </summary>
	public IEnumerator guardarProgreso(GameObject notificaciones) {
		WWWForm form = new WWWForm();
		Dictionary<string, string> headers = new Dictionary<string, string>();
    	headers.Add("Authorization", "Bearer " + Singleton<DataSingleton>.Instance.bearer);
		form.AddField("user_id", Singleton<DataSingleton>.Instance.id);
		string endpoint;
		// A null selection, or a selected scenario whose esEscenarioCustom flag is false, counts
		// as regular play; only a selected custom scenario takes the other branch.
		if (Singleton<EscenariosSingleton>.Instance.jsonEscenarioSeleccionado == null || !Singleton<EscenariosSingleton>.Instance.jsonEscenarioSeleccionado["esEscenarioCustom"].AsBool) {
			endpoint = updateProgress();
			// Flags are sent as "1" or "0" strings; for example, tieneDrone true sends
			// has_drone=1.
			form.AddField("has_explorador", Singleton<DataSingleton>.Instance.tieneExplorador ? "1" : "0");
			form.AddField("has_laserbot", Singleton<DataSingleton>.Instance.tieneLaserbot ? "1" : "0");
			form.AddField("has_drone", Singleton<DataSingleton>.Instance.tieneDrone ? "1" : "0");
			form.AddField("has_perrobot", Singleton<DataSingleton>.Instance.tienePerrobot ? "1" : "0");
			// Each entry of the progress maps becomes its own field, named by its key and holding
			// its int value.
			foreach(KeyValuePair<string, int> dic in Singleton<DataSingleton>.Instance.progresoEscenarios)
			{
				form.AddField(dic.Key, dic.Value);
			}
			foreach(KeyValuePair<string, int> dic in Singleton<DataSingleton>.Instance.progresoMisiones)
			{
				form.AddField(dic.Key, dic.Value);
			}
			foreach(KeyValuePair<string, int> dic in Singleton<DataSingleton>.Instance.progresoCinematicas)
			{
				form.AddField(dic.Key, dic.Value);
			}
			// Position and rotation are sent as float strings, and the planet as an int.
			form.AddField("posX", Singleton<DataSingleton>.Instance.posX.ToString());
			form.AddField("posY", Singleton<DataSingleton>.Instance.posY.ToString());
			form.AddField("posZ", Singleton<DataSingleton>.Instance.posZ.ToString());
			form.AddField("rotX", Singleton<DataSingleton>.Instance.rotX.ToString());
			form.AddField("rotY", Singleton<DataSingleton>.Instance.rotY.ToString());
			form.AddField("rotZ", Singleton<DataSingleton>.Instance.rotZ.ToString());
			form.AddField("planet", Singleton<DataSingleton>.Instance.planet);

			foreach(KeyValuePair<string, int> dic in Singleton<DataSingleton>.Instance.progresoPlanetas)
			{
				form.AddField(dic.Key, dic.Value);
			}
		} else {
			// Custom saves send only the scenario id and the four scores that getProgresoCustom
			// loads.
			endpoint = updateProgressCustom();
			form.AddField("custom_scenario_id", Singleton<EscenariosSingleton>.Instance.idEscenarioCustom);
			form.AddField("e", Singleton<DataSingleton>.Instance.progresoEscenarioCustomE);
			form.AddField("l", Singleton<DataSingleton>.Instance.progresoEscenarioCustomL);
			form.AddField("d", Singleton<DataSingleton>.Instance.progresoEscenarioCustomD);
			form.AddField("p", Singleton<DataSingleton>.Instance.progresoEscenarioCustomP);
		}
		byte[] rawData = form.data;
		// The endpoint chosen above is kept in a local variable so the retry posts to the same
		// place.
		var request = new WWW(endpoint, rawData, headers);
		yield return request;
		if (request.text != string.Empty) {
			var response = SimpleJSON.JSON.Parse(request.text);
			// As in getProgresoCustom, an unknown status ends with no message.
			switch (response["response_status"].Value) {
				case "success":
					// Stores the renewed token before telling the player the game was saved.
					Singleton<DataSingleton>.Instance.bearer = response["bearer"].Value;
					notificaciones.GetComponent<Notificaciones>().notificar(Singleton<I18n>.Instance.getString("NOTIFICACION_JUEGO_GUARDADO"));
					break;
				case "error":
					switch (response["error_description"].Value) {
						case "token_blacklisted":
						case "token_expired":
							WWWForm formLogin = new WWWForm();
							formLogin.AddField("email", Singleton<DataSingleton>.Instance.usuario);
							formLogin.AddField("password", Singleton<DataSingleton>.Instance.contraseña);
							var requestLogin = new WWW(Singleton<EndpointsSingleton>.Instance.login(), formLogin);
							yield return requestLogin;
							if (requestLogin.text != string.Empty) {
								var responseLogin = SimpleJSON.JSON.Parse(requestLogin.text);
								switch (responseLogin["response_status"].Value) {
									case "success":
										Singleton<DataSingleton>.Instance.bearer = responseLogin["bearer"].Value;

										Dictionary<string, string> headersReintento = new Dictionary<string, string>();
    									headersReintento.Add("Authorization", "Bearer " + Singleton<DataSingleton>.Instance.bearer);

										// One retry with the new token; its outcome is reported
										// and never retried.
										var requestReintento = new WWW(endpoint, rawData, headersReintento);
										yield return requestReintento;
										if (requestReintento.text != string.Empty) {
											var responseReintento = SimpleJSON.JSON.Parse(requestReintento.text);
											switch (responseReintento["response_status"].Value) {
												case "success":
													Singleton<DataSingleton>.Instance.bearer = responseReintento["bearer"].Value;
													notificaciones.GetComponent<Notificaciones>().notificar(Singleton<I18n>.Instance.getString("NOTIFICACION_JUEGO_GUARDADO"));
													break;
												default:
													notificaciones.GetComponent<Notificaciones>().notificar(Singleton<I18n>.Instance.getString("NOTIFICACION_ERROR_GUARDAR"));
													break;
											}
										} else {
											notificaciones.GetComponent<Notificaciones>().notificar(Singleton<I18n>.Instance.getString("NOTIFICACION_SERVIDOR_NO_RESPONDE"));
										}
										break;
									default:
										notificaciones.GetComponent<Notificaciones>().notificar(Singleton<I18n>.Instance.getString("NOTIFICACION_ERROR_GUARDAR"));
										break;
								}
							} else {
								notificaciones.GetComponent<Notificaciones>().notificar(Singleton<I18n>.Instance.getString("NOTIFICACION_SERVIDOR_NO_RESPONDE"));
							}
							break;
						// Errors other than the token cases report a save failure at once.
						default:
							notificaciones.GetComponent<Notificaciones>().notificar(Singleton<I18n>.Instance.getString("NOTIFICACION_ERROR_GUARDAR"));
							break;
					}
					break;
			}
		} else {
			// No body at all means the server did not answer.
			notificaciones.GetComponent<Notificaciones>().notificar(Singleton<I18n>.Instance.getString("NOTIFICACION_SERVIDOR_NO_RESPONDE"));
		}
    }
}

/// <summary>
/// Shared scenario-selection state that the save and load coroutines above read.
/// </summary>
public class EscenariosSingleton : Singleton<EscenariosSingleton> {
	
	protected EscenariosSingleton() {} // guarantee this will be always a singleton only - can't use the constructor!
	public Dictionary<int, string> escenarios;
	/// <summary>
	/// When this is null or not flagged esEscenarioCustom, saves go to the regular progress
	/// endpoint.
	/// </summary>
	public SimpleJSON.JSONNode jsonEscenarioSeleccionado;
	/// <summary>
	/// Both coroutines send this as custom_scenario_id.
	/// </summary>
	public int idEscenarioCustom;
	public int escenarioEnCurso;
	public int ultimoEscenarioResuelto = 10;
	public string escenaVolver = string.Empty;
}
