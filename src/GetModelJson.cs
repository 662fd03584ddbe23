/*
 * Reads a JSON body configuration and flattens it into one list of strings, 18 slots per body
 * entry. LitJson maps the text onto the nested mybodylist, mymodel and modelconfig classes, whose
 * field names must match the JSON keys. GetJsonInfo then walks every entry and writes each slot in
 * a fixed order, so callers find a value by its position. Unset values stay in the list as empty
 * strings so that positions never shift.
 */
using System.Collections.Generic;
using LitJson;
using System.IO;
using UnityEngine;

public class GetModelJson : MonoBehaviour {
	/************
	 * List[0]: Modelsex 文件是否为空
	 * List[1]: FmodelAdd 文件是否为空
	 * List[2]: objectJson 文件是否为空
	 * List[3]: modelconfig.head 文件是否为空
	 * List[4]: modelconfig.hairstyle 文件是否为空
	 * List[5]: modelconfig.eyeglasses 文件是否为空
	 * List[6]: modelconfig.eye_l 文件是否为空
	 * List[7]: modelconfig.eye_r 文件是否为空
	 * List[8]: modelconfig.tongue 文件是否为空
	 * List[9]: modelconfig.mouth 文件是否为空
	 * List[10]: modelconfig.teeth_u 文件是否为空
	 * List[11]: modelconfig.teeth_d 文件是否为空
	 * List[12]: modelconfig.coat 文件是否为空
	 * List[13]: modelconfig.trousers 文件是否为空
	 * List[14]: modelconfig.shoe_l 文件是否为空
	 * List[15]: modelconfig.shoe_r 文件是否为空
	 * List[16]: modelconfig.beard 文件是否为空
	 * List[17]: modelconfig.suit 文件是否为空
	 ***********/
	public class mybodylist
	{
		/// <summary>
		/// Keyed by entry ID; each value yields one 18-slot block in the output list.
		/// </summary>
		public Dictionary<string,mymodel> body; 	//每个body有多个配置
	}

	/// <summary>
	/// ModleSex, headModelPath and ModleBones are copied into slots 0, 1 and 2 of each block
	/// without any suffix.
	/// </summary>
	public class mymodel
	{
		public string ModleSex;
		public modelconfig config;
		public string headModelPath;
		public string ModleBones;
	}
	
	/// <summary>
	/// The fields of this class fill slots 3 through 17, in the order they are declared.
	/// </summary>
	[System.Serializable]
	public class modelconfig
	{
		public string head;
		public string hairstyle;
		public string eyeglasses;
		public string eye_l;
		public string eye_r;
		public string tongue;
		public string mouth;
		public string teeth_u;
		public string teeth_d;
		public string coat ; //coat_001_boy_0.FBX
		public string trousers;
		public string shoe_l ; //E_leftShoe_001_0.FBX左鞋
		public string shoe_r;
		public string beard;
		public string suit ; //suit_001_boy_0.FBX正式服装
	}


	//解析body配置（骨骼到模型）
	public List<string> GetJsonInfo(string path)
	{
		// The list is created on every call, so results from earlier calls never carry over.
		List<string> myFilterList = new List<string> (); //清空赋值
		// ReadAllText and ToObject are outside any try, so a missing file or malformed JSON throws
		// to the caller.
		string objectJsonString = System.IO.File.ReadAllText (path);//读取Json格式数据        
		mybodylist objectJson = JsonMapper.ToObject<mybodylist>(objectJsonString);//解析Json格式数据
		// Each entry appends exactly 18 items, so the Nth entry (from 0) begins at index 18*N; a
		// body with 2 entries gives a 36-item list.
		foreach (KeyValuePair< string,mymodel> item in objectJson.body) //依次读出哪一个资源文件名这层循环为循环读取配置文件的ID值
		{
			string Modelsex = item.Value.ModleSex;
			// Both a missing value and the literal text "null" count as unset and become
			// string.Empty.
			if(!string.IsNullOrEmpty(Modelsex) && Modelsex != "null" ){
				myFilterList.Add(item.Value.ModleSex);
			}else{
				myFilterList.Add(string.Empty);
			}

			//FModel
			string FmodelAdd = item.Value.headModelPath;
			if(!string.IsNullOrEmpty(FmodelAdd) && FmodelAdd != "null" ){
				myFilterList.Add(item.Value.headModelPath);
			}else{
				myFilterList.Add(string.Empty);
			}


			//骨骼映射
			string modelBones = item.Value.ModleBones;
			if(!string.IsNullOrEmpty(modelBones) && modelBones != "null" ){
				myFilterList.Add(item.Value.ModleBones);
			}else{
				myFilterList.Add(string.Empty);
			}

			// An entry whose config is absent throws a NullReferenceException here, since config
			// is read without a null check.
			string head = item.Value.config.head;
			if(!string.IsNullOrEmpty(head) && head != "null" ){
				// Config values get ";" and their slot name appended, so a consumer can split on
				// ';' to get both file and part.
				myFilterList.Add(item.Value.config.head + ";head");
			}else{
				myFilterList.Add(string.Empty);
			}

			string hairstyle = item.Value.config.hairstyle;
			if(!string.IsNullOrEmpty(hairstyle) && hairstyle != "null" ){
				myFilterList.Add(item.Value.config.hairstyle + ";hairstyle");
			}else{
				myFilterList.Add(string.Empty);
			}

			string eyeglasses = item.Value.config.eyeglasses;
			if(!string.IsNullOrEmpty(eyeglasses) && eyeglasses != "null" ){
				myFilterList.Add(item.Value.config.eyeglasses + ";eyeglasses");
			}else{
				myFilterList.Add(string.Empty);
			}

			string eye_l = item.Value.config.eye_l;
			if(!string.IsNullOrEmpty(eye_l) && eye_l != "null" ){
				myFilterList.Add(item.Value.config.eye_l + ";eye_l");
			}else{
				myFilterList.Add(string.Empty);
			}

			string eye_r = item.Value.config.eye_r;
			if(!string.IsNullOrEmpty(eye_r) && eye_r != "null" ){
				myFilterList.Add(item.Value.config.eye_r + ";eye_r");
			}else{
				myFilterList.Add(string.Empty);
			}

			string tongue = item.Value.config.tongue;
			if(!string.IsNullOrEmpty(tongue) && tongue != "null" ){
				myFilterList.Add(item.Value.config.tongue + ";tongue");
			}else{
				myFilterList.Add(string.Empty);
			}

			string mouth = item.Value.config.mouth;
			if(!string.IsNullOrEmpty(mouth) && mouth != "null" ){
				myFilterList.Add(item.Value.config.mouth + ";mouth");
			}else{
				myFilterList.Add(string.Empty);
			}

			string teeth_u = item.Value.config.teeth_u;
			if(!string.IsNullOrEmpty(teeth_u) && teeth_u != "null" ){
				myFilterList.Add(item.Value.config.teeth_u + ";teeth_u");
			}else{
				myFilterList.Add(string.Empty);
			}

			string teeth_d = item.Value.config.teeth_d;
			if(!string.IsNullOrEmpty(teeth_d) && teeth_d != "null" ){
				myFilterList.Add(item.Value.config.teeth_d + ";teeth_d");
			}else{
				myFilterList.Add(string.Empty);
			}

			string coat = item.Value.config.coat;
			if(!string.IsNullOrEmpty(coat) && coat != "null" ){
				// Example: coat "coat_001_boy_0.FBX" in the first entry becomes
				// "coat_001_boy_0.FBX;coat" at index 12.
				myFilterList.Add(item.Value.config.coat + ";coat");
			}else{
				myFilterList.Add(string.Empty);
			}

			
			string trousers = item.Value.config.trousers;
			if(!string.IsNullOrEmpty(trousers) && trousers != "null" ){
				myFilterList.Add(item.Value.config.trousers + ";trousers");
			}else{
				myFilterList.Add(string.Empty);
			}


			string shoe_l = item.Value.config.shoe_l;
			if(!string.IsNullOrEmpty(shoe_l) && shoe_l != "null" ){
				myFilterList.Add(item.Value.config.shoe_l + ";shoe_l");
			}else{
				myFilterList.Add(string.Empty);
			}

			string shoe_r = item.Value.config.shoe_r;
			if(!string.IsNullOrEmpty(shoe_r) && shoe_r != "null" ){
				myFilterList.Add(item.Value.config.shoe_r + ";shoe_r");
			}else{
				myFilterList.Add(string.Empty);
			}

			string beard = item.Value.config.beard;
			if(!string.IsNullOrEmpty(beard) && beard != "null" ){
				myFilterList.Add(item.Value.config.beard + ";beard");
			}else{
				myFilterList.Add(string.Empty);
			}

			string suit = item.Value.config.suit;
			if(!string.IsNullOrEmpty(suit) && suit != "null" ){
				// Suit is the last of the 18 slots (index 17); the next entry's ModleSex follows
				// at index 18.
				myFilterList.Add(item.Value.config.suit + ";suit");
			}else{
				myFilterList.Add(string.Empty);
			}
		}
		// An empty body dictionary returns an empty list.
		return myFilterList;
	}
}
