// What a building is doing: placed, waiting for its builders, under construction, ready, growing a plant, making an object, holding a made object, waiting between uses, or running its village game.
public enum BuildingState { placing, preConstruct, Construct, Ready, PreSeeding, Seeding, Working, RewardObject, Waiting, InGame }
