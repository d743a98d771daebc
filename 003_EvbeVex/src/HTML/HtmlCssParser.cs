using System;
using System.Collections;
namespace EvbeVex.HTML
{
	//****************************************************
	//
	//  HtmlCssParser
	//
	//****************************************************
	//
	//  class HtmlCssParser     :  
	//
	//  Methods:
	//                           CssGetStyles
	//                           CssGetStylesProp
	//
	//
	//****************************************************
	internal class HtmlCssParser
	{
		public HtmlCssParser()
		{

		}
		//******************
		//CssGetStyles
		//
		// Inizio metodo CssGetStyles
		public void CssGetStyles(byte [] cssByte,HtmlCssStyles CssStyles)
		{
			int i;
			int max_i = cssByte.Length;
			string selector="";
			int bracket=0;
			
			ReadNow ReadNowNow = ReadNow.selector; //Leggi il selettore
			// Iniziare la lettura dei caratteri fino alla lunghezza totale.
			for(i=0;i<max_i;i++)
			{
				bool cont=false;
						
				// The input is read one byte at a time, so multi-byte characters are split into
				// separate chars.
				byte c = cssByte[i]; 
				switch(c)
				{
					// The index of the '{' is kept so that the block body can be cut out when the
					// '}' arrives.
					case 123: bracket=i; 
						// Apertura blocco proprietà -> converte il selettore trovato 
						// in un array per verificare se contiene un selettore multiplo.
						selector=selector.Trim(); 
						// Spaces, commas, dots and hashes all count as separators, so "p.note"
						// gives two records, "p" and "note". An empty selector makes multisel[0]
						// throw.
						String [] arrsel=selector.Split(new Char[] {' ', ',', '.', '#'});
						ArrayList multisel=new ArrayList(); 
						foreach(string x in arrsel)
						{
							if(x.Trim()!="") multisel.Add(x); 
						}
						// Aggiunge al record degli stili un nuovo record, appena trovato un nuovo selettore
						new StyleRecord(multisel[0].ToString().ToLower(),CssStyles);
						// Se è stato trovato un selettore multiplo,
						// duplica le proprietà per tutti i selettori trovati.
						if(multisel.Count>1)
						{
							int it;
							for(it=1;it<multisel.Count;it++)
							{
								new StyleRecord(multisel[it].ToString().ToLower(),CssStyles);
							}
							int it2;
							// All the records for one selector list share the same property lists
							// as the last one added, so properties parsed later into the last
							// record apply to all of them.
							for(it2=0;it2<multisel.Count-1;it2++)
							{
							((StyleRecord)CssStyles.styles[CssStyles.styles.Count-2-it2]).property_names=((StyleRecord)CssStyles.styles[CssStyles.styles.Count-1]).property_names;
							((StyleRecord)CssStyles.styles[CssStyles.styles.Count-2-it2]).property_values=((StyleRecord)CssStyles.styles[CssStyles.styles.Count-1]).property_values;
							}
						}
						// Legge ora il nome delle proprietà da salvare
						ReadNowNow=ReadNow.property_name;
						
						selector="";
						cont=true;
						break;        
					case 125: 
						//Chiusura blocco proprietà
						//Inizializza un array di byte e inizia a trascrivere
						//tutte le proprietà del selettore
						byte [] tempByte=new byte[i-bracket-1];
						int j;
						for(j=0;j<i-bracket-1;j++)
						{
							tempByte[j]=cssByte[j+bracket+1];
						}
						//Chiama il metodo per analizzare le proprietà del selettore.
						CssGetStylesProp(tempByte,CssStyles);
						ReadNowNow=ReadNow.selector;
						bracket=0;
						cont=true;
						break;
					case 10: cont=true; break; //ignora birilli a capo
					case 13: cont=true; break; //ignora birilli a capo
					// The pipe character falls through and is added to the selector like any other
					// character.
					case 124: break;// carattere separatore utilizzato nella pipeline
				}
				
				if(!cont)
				{
					if(ReadNowNow==ReadNow.selector)
					{
						selector += (char) cssByte[i];
					}
				}
				
			}
			// Fine del metodo CssGetStyles
		}
		// Metodo per analizzare le proprietà della classe css
		//
		//
		public void CssGetStylesProp(byte [] cssByte,HtmlCssStyles CssStyles)
		{
			int i;
			string PropName="";
			string PropValue="";
			ReadNow ReadNowNow=ReadNow.property_name;
			// Iniziare la lettura dei caratteri fino alla lunghezza totale.
			for(i=0;i<cssByte.Length;i++)
			{
				bool cont=false;
				switch(cssByte[i])
				{
				   
					case 58: //: leggi valore
						// Only the first ':' switches to the value, so any later colon is dropped
						// rather than kept in the value.
						if(ReadNowNow==ReadNow.property_name) ReadNowNow=ReadNow.property_value;
						cont=true;
						break;        
					case 59://; leggi altra proprietà                
						//nuovo nome e valore di proprietà, duplica nella struttura del record
						if((PropName.Trim()!="")||(PropValue.Trim()!=""))
						{
							PropName=PropName.Trim();
							PropValue=PropValue.Trim();
							((StyleRecord)CssStyles.styles[CssStyles.styles.Count-1]).NewProperty(PropName.ToLower(),PropValue.ToLower());
						}
						// Torna a leggere il nome della proprietà.
						if(ReadNowNow==ReadNow.property_value) ReadNowNow=ReadNow.property_name;
						PropName="";
						PropValue="";
						cont=true;
						break;
					case 10: cont=true; break; //ignora birilli a capo
					case 13: cont=true; break; //ignora birilli a capo
						
				}
				// Attribuisce il valore della proprietà
				if(!cont)
				{
					switch(ReadNowNow)
					{
						case ReadNow.property_name:
							PropName+=(char) cssByte[i];
							break;
						case ReadNow.property_value: 
							PropValue+=(char) cssByte[i];
							break;
					}
				}
				
			}
			// Assegnamento dell'ultimo valore di proprietà
			if((PropName.Trim()!="")||(PropValue.Trim()!=""))
			{
				PropName=PropName.Trim();
				PropValue=PropValue.Trim();
				((StyleRecord)CssStyles.styles[CssStyles.styles.Count-1]).NewProperty(PropName.ToLower(),PropValue.ToLower());
			}
			// Fine del metodo CssGetStylesProp
		}
	}
}
