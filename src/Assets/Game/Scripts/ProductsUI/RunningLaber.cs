/*
 * Animates a seven-digit counter. Each label under the "POS" child shows one digit, with the units
 * on the right, and run or runWithoutJump sweeps the shown value from begin to end over timeDe
 * seconds. Update measures real time, so the count ignores Time.timeScale. It adds rate × elapsed
 * time into an accumulator, and once at least one whole unit has built up it redraws the digits,
 * hides leading zeros and starts a scale tween on each digit that moved in the count's direction.
 * Tick holds timed actions that run once their time has passed.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class RunningLaber : MonoBehaviour {
	
	private	const string		FORMATSTR	=	"0000000";
	private	const int			SHOW_MAX	=	9999999;
	private class Tick{
		public RunningLaber ins;

		public delegate void act(RunningLaber ins);
		public	struct	action{
			public DateTime time;
			public act doAction;
		}
		
		public	List<action> acts = new List<action>();
		
		/// <summary>
		/// Each call runs and drops every action whose time has passed; later ones stay queued.
		/// </summary>
		public void update() {
			acts.RemoveAll(o => {
				return check(o);
			});
		}
		
		private bool check(action a) {
			if (DateTime.Now.CompareTo(a.time) > 0) {
				a.doAction(ins);
				return true;
			}
			return false;
		}
	} private Tick tick = new Tick();

	public int			end = SHOW_MAX;

	public int			begin;
	
	public float 		timeDe = 1.0f;
	
	public float		width = 16.0f;
	
	private float		_jumpStep = 10;
	
	public float		_jumpTime = 0.2f;
	
	public Vector3 from = new Vector3(1, 1, 1);
	public Vector3 to = new Vector3(2, 2, 1);
	
	public Vector3 fromS = new Vector3(1, 1, 1);
	public Vector3 toS = new Vector3(0.5f, 0.5f, 1);

	float _tmpF = 0;
	
	int	_begin;
	int	_end;
	
	float _tmpShowNum = 0;
	float _showNum = 0;
	
	float _runI = 0;
	
	float _detF;
	
	List<int>	_checkData	=	new List<int>();
	List<int>	_tmpCheck	=	new List<int>();
	
	List<UILabel> 	_lables		=	new List<UILabel>();
	
	
	private void initTickInfo() {
		tick.ins = this;
		float timeDe1 = 3.0f;
		double time = 4f;
		const double detSec1 = 4;

		
		// The first pair runs now (up) and at +8 s (down), the next at +12 and +16 s, then +20 and
		// +24 s, and so on, 20000 actions in all.
		for (int i = 0; i < 10000; i++) {
			
			Tick.action ac;
			ac = new Tick.action();

			if (i == 0) {
				ac.time = DateTime.Now;
			} else {
				ac.time = DateTime.Now.AddSeconds(time);
			}
			ac.doAction = ins => {					
						ins.run(0, SHOW_MAX, timeDe1);
					};
			time += detSec1;
			
			tick.acts.Add(ac);
			
			// action is a struct, so Add stored a copy and this local can be reused for the down
			// sweep.
			ac.time = DateTime.Now.AddSeconds(time);
			ac.doAction = ins => {					
						ins.run(SHOW_MAX, 0, timeDe1);
					};
			
			time += detSec1;
			
			tick.acts.Add(ac);
		}
	}
	
	void Start () {
		
		initControls();
		initTickInfo();
	}
	
	float fRealTime;
	float deltaTimeReal;

	void OnEnable() {
		fRealTime = Time.realtimeSinceStartup;
	}
	
	float _fone;
	
	public void finish(GameObject obj) {
		TweenScale ts = obj.GetComponent<TweenScale>();
		ts.value = Vector3.one;
	}
	
	GameObject getChild(GameObject obj, string name) {
		foreach(Transform child in obj.transform) {
			if (child.name == name) {
				return child.gameObject;
			}
		}
		return null;
	}
	
	void initControls() {
		
		GameObject obj = getChild(this.gameObject, "POS");
		int i = 0;
		float delPos = 16.0f;
		foreach (Transform child in obj.transform) {

			UILabel label;
			label = child.GetComponent<UILabel>();
			_lables.Add(label);
			// Child i sits i·width to the left, so index 0 is the units digit.
			child.localPosition = new Vector3(-i*width, 0, 0);
			i++;
			
			TweenScale tw = child.GetComponent<TweenScale>();
			tw.from = Vector3.one;
			tw.to = Vector3.one;
		}
		
		showHideSub();
	}
	
	float _StepTimeAs;

	// Update is called once per frame
	void Update () {
		deltaTimeReal = Time.realtimeSinceStartup - fRealTime;
		fRealTime = Time.realtimeSinceStartup;
		
		if (!needRun()) {
			return;
		}
		if (enter()) {
			check();
			showHideSub();
			jump();
		}
	}
	
	bool needRun() {
		if (((int)_tmpShowNum).ToString().Length > FORMATSTR.ToString().Length) {
			_showNum = _end;
		}
		return _tmpShowNum != _end;
	}
	
	public string ReverseString(string s){
		char[] charArray = s.ToCharArray();
		Array.Reverse( charArray );
		return new string( charArray );
	}
	
	public string toString(int num) {
     	// Pads to seven digits and reverses, so character i matches label i: 1234 gives "0001234",
     	// then "4321000".
     	string str = num.ToString(FORMATSTR);
		return ReverseString(str);
	}
	
	void ChgTxt() {
		string str = toString((int)_showNum);
		for (int i = 0 ; i < FORMATSTR.Length; i++) {
			_lables[i].text = str[i].ToString();
		}
	}
	
	bool enter() {
		// Example: run(0, 100, 2) gives a rate of 50 per second; at 60 fps one frame adds about
		// 0.83, the next brings it to about 1.67, which is then added to the shown value at once.
		_fone += deltaTimeReal * _StepTimeAs;
		if (Mathf.Abs(_fone) >= 1.0f) {
			_showNum += _fone;
			
			// Clamping by direction keeps an overshooting step from passing end.
			if (_StepTimeAs > 0 && _showNum > _end) {
				_showNum = _end;
			}
			
			if (_StepTimeAs < 0 && _showNum < _end) {
				_showNum = _end;
			}
			_fone = 0;
			
			ChgTxt();
			return true;
		}
		
		return false;
	}
	
	void check() {
		string tmpStr	= toString((int)_showNum);
		string saveStr	= toString((int)_tmpShowNum);
		
		for (int i = 0; i < FORMATSTR.Length; i++) {
			int iVar		= int.Parse(tmpStr[i].ToString());
			int iTmpVar		= int.Parse(saveStr[i].ToString());
	
			// Per-digit difference between the new and the last drawn value; jump reads these and
			// clears them.
			_tmpCheck.Add(iVar - iTmpVar);
		}
		
		_tmpShowNum = _showNum;
	}
	
	void showHideSub() {
		string showStr	= toString((int)_showNum);
		int	iVar = 0;
		// Scans from the top digit down to index 1, hiding zeros until the first nonzero digit,
		// then makes that label and every lower one visible. Index 0 is never hidden, so zero
		// still shows one digit. Example: 1200 hides indices 6, 5 and 4 and shows 3 to 1.
		for (int i = FORMATSTR.Length-1; i > 0; i--) {
			iVar = int.Parse(showStr[i].ToString());
			if (iVar == 0) {
				_lables[i].gameObject.SetActive(false);
			} else {
				for (int tempi = i; tempi > 0; tempi--) {
					if (!_lables[tempi].gameObject.activeSelf) {
						_lables[tempi].gameObject.SetActive(true);
					}
				}
				break;
			}
		}
	}
	
	void jump() {
		// Starts at 1, so the units digit never tweens.
		for(int i = 1; i < _tmpCheck.Count; i++) {
			
			if (_tmpCheck[i] == 0) {
				continue;
			}
		
			if (_StepTimeAs > 0 && _tmpCheck[i] > 0) {
				doJump(i, from, to);
			} else if (_StepTimeAs < 0 && _tmpCheck[i] < 0) {
				doJump(i, fromS, toS);
			} else {
				
			}			
		}
		_tmpCheck.Clear();
	}
	
	void doJump(int idx, Vector3 fromV3, Vector3 toV3) {
		// runWithoutJump sets every scale to one, so its counts stop here without a tween.
		if (fromV3 == toV3) {
			return;
		}
		UILabel mLabel = _lables[idx];
		TweenScale ts = mLabel.gameObject.GetComponent<TweenScale>();
		// A label still mid-tween is left alone; finish sets the value back to one so it can jump
		// again.
		if (ts.value != Vector3.one) {
			return;
		}
		ts.from = fromV3;
		ts.to = toV3;			
		ts.style = UITweener.Style.Once;
		TweenScale.Begin(mLabel.gameObject, _jumpTime, ts.to);	
	}
	
	public void runWithoutJump(int begin, int end, float timeDe) {
		from = Vector3.one;
		fromS = Vector3.one;
		to = Vector3.one;
		toS = Vector3.one;
		
		doRun(begin, end, timeDe);
	}
	
	void doRun(int begin, int end, float timeDe) {
		if (begin > SHOW_MAX) {
			begin = SHOW_MAX;
		}
		if (end > SHOW_MAX) {
			end = SHOW_MAX;
		}
		
		_begin	=	begin;
		_end	=	end;
		
		_tmpShowNum = begin;
		_showNum = begin;
		
		float stepAs;
		float tempFf;
		// Units per second by float division: run(0, SHOW_MAX, 3) gives 3333333 per second, and a
		// negative rate counts down.
		tempFf = (_end - _begin) / timeDe;
		stepAs = tempFf;
		_StepTimeAs = stepAs;
		
		// A one-step count is drawn at once instead of waiting for the accumulator.
		if (end - begin == 1) {
			_showNum = end;
			showHideSub();
			ChgTxt();
		}
	}
	
	public void run(int begin, int end, float timeDe) {
		
		from = Vector3.one;
		fromS = Vector3.one;
		to = new Vector3(1.5f, 1.5f, 1);
		toS = new Vector3(0.5f, 0.5f, 1);
		
		doRun(begin, end, timeDe);
	}
}
