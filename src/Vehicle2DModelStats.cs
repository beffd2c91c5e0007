// Describes one vehicle's model.
public class Vehicle2DModelStats {
    public readonly Vehicle2D vehicle;

    public Vehicle2DModelStats (Vehicle2D vehicle) {
        this.vehicle = vehicle;
    }
}
