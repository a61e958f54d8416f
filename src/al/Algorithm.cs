namespace al{
	internal class Algorithm{
		//pseudo-aleatorio baseado em posição
		public static float noise2D(int x,int y,int seed){
			// Folds the two coordinates into one integer so each (x,y) pair gives a repeatable
			// value.
			int n=x+y*57;
			n=(n<<13)^n;
			//overflow sempre
			return (1f-((n*(n*n*15731+789221)+1376312589)&0x7fffffff)/1073741824.0f);
		}
	}
}
